namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of one virtual single device; type and subtype are read-only here.
    /// </summary>
    public interface IDeviceParameterDaliSingleDevice : ICanFireDebugMsgEvent
    {
        uint Number { get; }
        byte ShortAddress { get; set; }
        EnumDaliDeviceType DeviceType { get; }
        byte SubType { get; }
        string Name { get; set; }
        bool IsAssigned { get; set; }
        EnumDaliDeviceCommissioningState CommissioningState { get; set; }

        /// <summary>
        /// Name limit is in bytes, not characters.
        /// </summary>
        long GetNameMaxSizeInByte();

        void ResetToDefault();

        void SetShortAddressToDefault();
        void SetDeviceTypeToDefault();
        void SetSubTypeToDefault();
        void SetNameToDefault();
        void SetAssignmentStateToDefault();
        void SetCommissioningStateToDefault();
    }
}
