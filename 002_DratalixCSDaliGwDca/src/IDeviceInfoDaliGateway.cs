namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Adds interface objects per DALI system to the base device information.
    /// </summary>
    public interface IDeviceInfoDaliGateway : IDeviceInfo
    {
        void AddInterfaceObjectDaliSystem(IInterfaceObjectDaliSystem _interfaceObject);
        /// <summary>
        /// Looks up the interface object of one DALI system; the function is polled to allow
        /// cancelling.
        /// </summary>
        IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, System.Func<bool> _fncDoCancel);
    }
}
