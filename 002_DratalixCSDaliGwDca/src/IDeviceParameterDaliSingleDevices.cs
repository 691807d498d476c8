namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Access to single-device parameters by number, up to Count.
    /// </summary>
    public interface IDeviceParameterDaliSingleDevices : ICanFireDebugMsgEvent
    {
        byte Count { get; }

        IDeviceParameterDaliSingleDevice GetSingleDevice(uint _nNumber);
}
}
