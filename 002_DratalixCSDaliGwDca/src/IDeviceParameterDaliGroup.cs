namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of one DALI group.
    /// </summary>
    public interface IDeviceParameterDaliGroup : ICanFireDebugMsgEvent
    {
        uint Number { get; }
        EnumDaliGroupType DaliGroupType { get; }
        string Name { get; set; }

        /// <summary>
        /// Name limit in bytes, not characters, for the encoded name stored in the device.
        /// </summary>
        long GetNameMaxSizeInByte();

        void ResetToDefault();

        void SetNameToDefault();
        void SetDaliGroupTypeToDefault();
    }
}
