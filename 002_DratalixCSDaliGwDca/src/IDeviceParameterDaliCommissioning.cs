namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Groups the commissioning parameters for the device search, the groups and the sensor search.
    /// </summary>
    public interface IDeviceParameterDaliCommissioning : ICanFireDebugMsgEvent
    {
        IDeviceParameterDaliCommissioningDeviceSearch DeviceSearch { get; }
        IDeviceParameterDaliCommissioningGroups Groups { get; }
        IDeviceParameterDaliCommissioningSensorSearch SensorSearch { get; }

        void ResetDevicesToDefault();
        void ResetSensorsToDefault();
    }
}
