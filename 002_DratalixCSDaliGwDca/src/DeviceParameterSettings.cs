using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Per-system settings container. Each property read returns a new devices or sensors view with
    /// debug forwarding attached.
    /// </summary>
    public class DeviceParameterSettings : DeviceParameterDaliSystemBase, IDeviceParameterSettings
    {
        #region Public Properties

        public IDeviceParameterSettingsDevices Devices
        {
            get { return GetDeviceParameterSettingsDevices(); }
        }

        public IDeviceParameterSettingsSensors Sensors
        {
            get { return GetDeviceParameterSettingsSensors(); }
        }

        #endregion

        #region Constructor

        public DeviceParameterSettings(IParameterManager _parameterManager, uint _nSystemNumber)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
        }

        #endregion

        #region Private Methods

        private IDeviceParameterSettingsDevices GetDeviceParameterSettingsDevices()
        {
            var retVal = new DeviceParameterSettingsDevices(m_parameterManager, SystemNumber);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        private IDeviceParameterSettingsSensors GetDeviceParameterSettingsSensors()
        {
            var retVal = new DeviceParameterSettingsSensors(m_parameterManager, SystemNumber);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        #endregion
    }
}
