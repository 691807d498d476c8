namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Device settings of one DALI system.
    /// </summary>
    public interface IDeviceParameterSettingsDevices : ICanFireDebugMsgEvent
    {
    }
}
