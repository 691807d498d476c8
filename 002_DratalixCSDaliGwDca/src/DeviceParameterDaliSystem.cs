using System;

using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Entry point for one lighting bus (system 1 or 2). Every sub-view it returns shares the
    /// parameter manager and system number.
    /// </summary>
    public class DeviceParameterDaliSystem : DeviceParameterDaliSystemBase, IDeviceParameterDaliSystem
    {
        #region Public Properties

        /// <summary>
        /// Read fresh from the parameter store on every access. It throws instead of returning a
        /// default when the stored value cannot be mapped.
        /// </summary>
        public EnumAddressing Addressing
        {
            get { return GetAddressing(); }
        }

        public IDeviceParameterDaliCommissioning DaliCommissioning
        {
            get { return GetDaliCommissioning(); }
        }

        public IDeviceParameterDaliGroups DaliGroups
        {
            get { return GetDaliGroups(); }
        }

        public IDeviceParameterDaliSingleDevices DaliSingleDevices
        {
            get { return GetDaliSingleDevices(); }
        }

        public IDeviceParameterDaliRealDevices DaliRealDevices
        {
            get { return GetDaliRealDevices(); }
        }

        public bool DaliSensorsEnabled
        {
            get { return GetDaliSensorsEnabled(); }
        }

        public IDeviceParameterDaliRealSensors DaliRealSensors
        {
            get { return GetDaliRealSensors(); }
        }

        public IDeviceParameterDaliSensorChannels DaliSensorChannels
        {
            get { return GetDaliSensorChannels(); }
        }

        public IDeviceParameterDaliScenes DaliScenes
        {
            get { return GetDaliScenes(); }
        }

        public IDeviceParameterSettings Settings
        {
            get { return GetSettings(); }
        }

        /// <summary>
        /// Stored as a 6-byte raw parameter, so only the low 48 bits of the value round-trip.
        /// </summary>
        public ulong ProjectDeviceId
        {
            get { return GetProjectDeviceId(); }
            set { SetProjectDeviceId(value); }
        }

        #endregion

        #region Constructor

        public DeviceParameterDaliSystem(IParameterManager _parameterManager, uint _nSystemNumber)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
        }

        #endregion

        #region Private Methods - Get parameter values

        private EnumAddressing GetAddressing()
        {
            // This initial value is always overwritten or replaced by the throw. It is never
            // returned as a fallback.
            EnumAddressing retVal = EnumAddressing.CentralControl;
            string s = string.Empty;
            // System 1 reads ID 90074 and system 2 reads ID 120074, because (2 - 1) * 30000 is
            // added.
            uint pId = this.GetParameterId(90074);  // Addressing
            var n = DaliHelper.ToEnumEnumAddressing((byte?)m_parameterManager.GetParameterValueRestriction(pId), ref s);

            // A null result means the stored byte is missing or has no matching enum value. Either
            // case is reported as a database parameter error.
            if (n == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }

            retVal = (EnumAddressing)n;

            return retVal;
        }

        /// <summary>
        /// Only this child and the commissioning view get the debug event wired up. The other
        /// sub-views below are returned without it.
        /// </summary>
        private IDeviceParameterDaliCommissioning GetDaliCommissioning()
        {
            var retVal = new DeviceParameterDaliCommissioning(m_parameterManager, this.SystemNumber);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        private IDeviceParameterDaliGroups GetDaliGroups()
        {
            return new DeviceParameterDaliGroups(m_parameterManager, SystemNumber);
        }

        private IDeviceParameterDaliSingleDevices GetDaliSingleDevices()
        {
            return new DeviceParameterDaliSingleDevices(m_parameterManager, SystemNumber);
        }

        private IDeviceParameterDaliRealDevices GetDaliRealDevices()
        {
            return new DeviceParameterDaliRealDevices(m_parameterManager, SystemNumber);
        }

        private IDeviceParameterDaliRealSensors GetDaliRealSensors()
        {
            return new DeviceParameterDaliRealSensors(m_parameterManager, SystemNumber);
        }

        private IDeviceParameterDaliSensorChannels GetDaliSensorChannels()
        {
            return new DeviceParameterDaliSensorChannels(m_parameterManager, SystemNumber);
        }

        private IDeviceParameterDaliScenes GetDaliScenes()
        {
            return new DeviceParameterDaliScenes(m_parameterManager, SystemNumber);
        }

        /// <summary>
        /// Any non-zero byte means enabled. A missing value throws rather than reading as disabled.
        /// </summary>
        private bool GetDaliSensorsEnabled()
        {
            bool retVal = false;

            // This ID uses a 100000 system step instead of the default 30000. For system 2 that
            // gives 100000 + 417000 = 517000, and for system 1 it gives 417000.
            uint pId = GetParameterIdExt(417000, 100000);

            if (Parameters.GetParameterValueUInt08(pId) is byte ByteValue)
            {
                retVal = Convert.ToBoolean(ByteValue);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }

            return retVal;
        }

        private IDeviceParameterSettings GetSettings()
        {
            return new DeviceParameterSettings(m_parameterManager, SystemNumber);
        }

        private ulong GetProjectDeviceId()
        {
            return CSHelper.ToUInt64(GetParameterValueProjectDeviceId());
        }

        private void SetProjectDeviceId(ulong _lProjectDeviceId)
        {
            // The ID is packed into exactly 6 bytes to match the 6-byte length used when reading.
            byte[] baProjectDeviceId = CSHelper.To6ByteArray(_lProjectDeviceId);

            SetParameterValueProjectDeviceId(baProjectDeviceId);
        }

        #endregion

        #region Private Methods - Get/set raw parameter values

        private byte[] GetParameterValueProjectDeviceId()
        {
            // The same ID must be used for reading and writing. System 2 resolves to 330000.
            uint pId = GetParameterId(300000);

            return m_parameterManager.GetParameterValueRaw(6, pId);
        }

        /// <summary>
        /// The result of the write is returned, but the property setter ignores it, so a failed
        /// write is not reported through ProjectDeviceId.
        /// </summary>
        private bool SetParameterValueProjectDeviceId(in byte[] _baProjectDeviceId)
        {
            uint pId = GetParameterId(300000);

            return m_parameterManager.SetParameterValueRaw(_baProjectDeviceId, pId);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The parameter IDs of a channel come from the given module instance, not only from the
        /// system number.
        /// </summary>
        public IDeviceParameterDaliChannel GetDaliChannel(IModuleInstance _moduleInstance)
        {
            return new DeviceParameterDaliChannel(m_parameterManager, _moduleInstance, SystemNumber);
        }

        #endregion
    }
}
