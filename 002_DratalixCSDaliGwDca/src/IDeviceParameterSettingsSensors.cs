namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Sensor options of one DALI system: partial commissioning and the use of projected names.
    /// </summary>
    public interface IDeviceParameterSettingsSensors : ICanFireDebugMsgEvent
    {
        bool FlagPartialCommissioning { get; set; }
        bool FlagUseProjectedName { get; set; }

        void ResetToDefault();
        void SetFlagPartialCommissioningToDefault();
        void SetFlagUseProjectedNameToDefault();
    }
}
