using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of one found real sensor as stored in the device.
    /// </summary>
    public interface IDeviceParameterDaliRealSensor : ICanFireDebugMsgEvent
    {
        uint Number { get; }

        byte ShortAddress { get; set; }
        uint LongAddress { get; set; }
        List<EnumDaliSensorInstanceType> SensorInstanceTypes { get; set; }
        List<SubInformationOfDaliSensorInstanceType> SensorInstanceSubInfos { get; set; }
        string Name { get; set; }
        string AssignedName { get; set; }

        /// <summary>
        /// Name limits are in bytes, not characters.
        /// </summary>
        long GetAssignedNameMaxSizeInByte();
        long GetNameMaxSizeInByte();

        void ResetToDefault();

        void SetShortAddressToDefault();
        void SetLongAddressToDefault();
        void SetSensorInstanceTypesToDefault();
        void SetSensorInstanceSubInfosToDefault();
        void SetNameToDefault();
        void SetAssignedNameToDefault();
    }
}
