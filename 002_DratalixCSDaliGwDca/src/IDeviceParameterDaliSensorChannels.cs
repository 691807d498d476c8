namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Access to sensor channel parameters by number, up to Count.
    /// </summary>
    public interface IDeviceParameterDaliSensorChannels : ICanFireDebugMsgEvent
    {
        byte Count { get; }

        IDeviceParameterDaliSensorChannel GetSensorChannel(uint _nNumber);
    }
}
