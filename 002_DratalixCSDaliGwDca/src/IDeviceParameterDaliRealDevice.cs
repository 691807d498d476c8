using System.Collections.Generic;
using Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of one found real device as stored in the device.
    /// </summary>
    public interface IDeviceParameterDaliRealDevice : ICanFireDebugMsgEvent
    {
        uint Number { get; }
        byte ShortAddress { get; set; }
        List<EnumDaliDeviceType> DeviceTypes { get; set; }
        List<SubInformationOfDaliDeviceType> SubInfos { get; set; }
        string Name { get; set; }
        /// <summary>
        /// The address found by search; ShortAddress and AssignedShortAddress are kept apart.
        /// </summary>
        uint LongAddress { get; set; }
        EnumDaliDeviceCommissioningState CommissioningState { get; set; }
        byte AssignedShortAddress { get; set; }
        string AssignedName { get; set; }

        /// <summary>
        /// Name limits are in bytes of the stored encoding, not characters.
        /// </summary>
        long GetAssignedNameMaxSizeInByte();
        long GetNameMaxSizeInByte();

        void ResetToDefault();

        void SetShortAddressToDefault();
        void SetDeviceTypesToDefault();
        void SetSubInfosToDefault();
        void SetNameToDefault();
        void SetLongAddressToDefault();
        void SetCommissioningStateToDefault();
        void SetAssignedNameToDefault();
        void SetAssignedShortAddressToDefault();
    }
}
