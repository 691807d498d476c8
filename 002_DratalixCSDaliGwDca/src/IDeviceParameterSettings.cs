namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Settings of one DALI system, for its devices and for its sensors.
    /// </summary>
    public interface IDeviceParameterSettings : ICanFireDebugMsgEvent
    {
        IDeviceParameterSettingsDevices Devices { get; }
        IDeviceParameterSettingsSensors Sensors { get; }
    }
}
