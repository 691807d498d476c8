namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Access to real-device parameters by number.
    /// </summary>
    public interface IDeviceParameterDaliRealDevices : ICanFireDebugMsgEvent
    {
        IDeviceParameterDaliRealDevice GetRealDevice(uint _nNumber);

        void ResetToDefault();
    }
}
