using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Information about one found device, including its interface objects.
    /// </summary>
    public interface IDeviceInfo
    {
        bool IsSelected { get; set; }
        bool Error { get; set; }
        byte[] HardwareType { get; set; }
        /// <summary>
        /// HardwareType read as one number.
        /// </summary>
        ulong HardwareTypeAsLong { get; }
        uint Priority { get; set; }
        List<IInterfaceObject> InterfaceObjects { get; }
        EnumDeviceState State { get; set; }

        void AddInterfaceObjectDevice(IInterfaceObjectDevice _interfaceObject);
        void ClearInterfaceObjects();
        /// <summary>
        /// The function is polled so a long search can stop once it returns true.
        /// </summary>
        IInterfaceObjectDevice GetInterfaceObjectDevice(System.Func<bool> _fncDoCancel);
        bool HasInterfaceObjects();
        /// <summary>
        /// A null argument matches any value.
        /// </summary>
        bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates);
    }
}
