namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// A sensor channel with two instance slots, each with a type and an assigned sensor instance.
    /// </summary>
    public interface IDeviceParameterDaliSensorChannel : ICanFireDebugMsgEvent
    {
        uint Number { get; }
        EnumAppSensorType SensorType { get; }
        string Name { get; set; }
        EnumDaliSensorInstanceType Instance_1_Type { get; set; }
        /// <summary>
        /// Refers to the DALI sensor instance this slot is bound to.
        /// </summary>
        ushort Instance_1_AssignedDaliSensorInstance { get; set; }
        EnumDaliSensorInstanceType Instance_2_Type { get; set; }
        ushort Instance_2_AssignedDaliSensorInstance { get; set; }

        /// <summary>
        /// Name limit is in bytes, not characters.
        /// </summary>
        long GetNameMaxSizeInByte();

        void ResetToDefault();

        void SetSensorTypeToDefault();
        void SetNameToDefault();
        void SetInstance_1_TypeToDefault();
        void SetInstance_1_AssignedDaliSensorInstanceToDefault();
        void SetInstance_2_TypeToDefault();
        void SetInstance_2_AssignedDaliSensorInstanceToDefault();
    }
}
