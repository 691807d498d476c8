namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Access to real-sensor parameters by number.
    /// </summary>
    public interface IDeviceParameterDaliRealSensors : ICanFireDebugMsgEvent
    {
        IDeviceParameterDaliRealSensor GetRealSensor(uint _nNumber);

        void ResetToDefault();
    }
}
