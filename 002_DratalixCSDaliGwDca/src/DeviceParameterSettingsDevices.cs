namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The settings object for the device part of the DALI system.
    /// </summary>
    public class DeviceParameterSettingsDevices : DeviceParameterDaliSystemBase, IDeviceParameterSettingsDevices
    {
        public DeviceParameterSettingsDevices(IParameterManager _parameterManager, uint _nSystemNumber)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
        }
    }
}
