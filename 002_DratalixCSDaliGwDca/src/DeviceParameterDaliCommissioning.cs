namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Commissioning view of one lighting bus. It exposes device search, group assignments and
    /// sensor search, each bound to this instance's system number.
    /// </summary>
    public class DeviceParameterDaliCommissioning : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioning
    {
        #region Public Properties

        /// <summary>
        /// Every read builds a new wrapper, so hold the returned object in a local variable when
        /// calling it more than once.
        /// </summary>
        public IDeviceParameterDaliCommissioningDeviceSearch DeviceSearch
        {
            get { return GetDeviceSearch(); }
        }

        public IDeviceParameterDaliCommissioningGroups Groups
        {
            get { return GetGroups(); }
        }

        public IDeviceParameterDaliCommissioningSensorSearch SensorSearch
        {
            get { return GetSensorSearch(); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The system offset is 30000, so parameter IDs for system 2 lie 30000 above those for
        /// system 1.
        /// </summary>
        public DeviceParameterDaliCommissioning(IParameterManager _parameterManager, uint _nSystemNumber)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The child's debug event is routed to this instance's handler, so its messages stay in
        /// the same chain as the parent's.
        /// </summary>
        private IDeviceParameterDaliCommissioningDeviceSearch GetDeviceSearch()
        {
            var retVal = new DeviceParameterDaliCommissioningDeviceSearch(m_parameterManager, SystemNumber);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        private IDeviceParameterDaliCommissioningGroups GetGroups()
        {
            var retVal = new DeviceParameterDaliCommissioningGroups(m_parameterManager, SystemNumber);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        private IDeviceParameterDaliCommissioningSensorSearch GetSensorSearch()
        {
            var retVal = new DeviceParameterDaliCommissioningSensorSearch(m_parameterManager, SystemNumber);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        /// <summary>
        /// Device search is reset before the group assignments. Each property read creates a fresh
        /// object, so nothing is cached between the two calls.
        /// </summary>
        public void ResetDevicesToDefault()
        {
            this.DeviceSearch.ResetToDefault();
            this.Groups.ResetToDefault();
        }

        /// <summary>
        /// Sensor search is reset separately from devices, so sensor commissioning data can be
        /// cleared without touching device groups.
        /// </summary>
        public void ResetSensorsToDefault()
        {
            this.SensorSearch.ResetToDefault();
        }

        #endregion
    }
}
