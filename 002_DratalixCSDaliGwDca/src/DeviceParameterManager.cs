using System;

using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Owns the parameter manager passed to it and disposes it in turn, so callers must not use
    /// that manager after disposing this object.
    /// </summary>
    public class DeviceParameterManager : Dratalix.CS.Base.Pattern.DisposableBase, IDeviceParameterManager
    {
        #region Private Properties

        private IParameterManager m_parameterManager = null;

        #endregion

        #region Public Properties

        public IDeviceParameterGlobal Global { get { return GetGlobal(); } }

        public IParameterManager Parameters { get { return m_parameterManager; } }

        #endregion

        #region Public Events

        public event EventHandler<Events.DebugMessageEventArgs> DebugMessageEvent;

        #endregion

        #region Constructor

        public DeviceParameterManager(IParameterManager _parameterManager)
        {
            if (_parameterManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_parameterManager)));
            }

            m_parameterManager = _parameterManager;

            // Subscribes to the manager's debug event, so the subscription is in place before any
            // sub-view is created.
            Init();
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                // Unsubscribing happens before disposal while the reference is still set. The
                // helper returns early once it is null.
                UnregisterEventHandlerOfMembers();

                if (m_parameterManager != null)
                {
                    m_parameterManager.Dispose();
                    m_parameterManager = null;
                }
            }

            base.Dispose(_fDisposing);  // it must be located at the end of the function
        }

        #endregion

        #region Private Methods

        private IDeviceParameterGlobal GetGlobal()
        {
            return new DeviceParameterGlobal(m_parameterManager);
        }

        private void Init()
        {
            RegisterEventHandlerOfMembers();
        }

        private void RegisterEventHandlerOfMembers()
        {
            if (m_parameterManager == null)
            {
                return;
            }

            // Removing the handler first keeps repeated registration from attaching it twice.
            UnregisterEventHandlerOfMembers();

            m_parameterManager.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfMembers()
        {
            if (m_parameterManager == null)
            {
                return;
            }

            m_parameterManager.DebugMessageEvent -= OnDebugMessageEvent;
        }

        #endregion

        #region Public Methods

        public bool AreDaliSensorsEnabled(EnumDaliSystem _eDaliSystem)
        {
            var daliSystem = GetDaliSystem(_eDaliSystem);

            return (daliSystem.DaliSensorsEnabled);
        }

        public bool HasAddressingForCentralControl(EnumDaliSystem _eDaliSystem)
        {
            var daliSystem = GetDaliSystem(_eDaliSystem);

            return (daliSystem.Addressing == EnumAddressing.CentralControl);
        }

        /// <summary>
        /// Reads Addressing once and derives both flags from it. Either flag can be true
        /// independently of the other.
        /// </summary>
        public void GetHasAddressingFlags(EnumDaliSystem _eDaliSystem,
                                          out bool _fHasAddressingForDaliGroups, 
                                          out bool _fHasAddressingForDaliSingleDevices)
        {
            var daliSystem = GetDaliSystem(_eDaliSystem);
            var eAddressing = daliSystem.Addressing;

            _fHasAddressingForDaliGroups = DbHelper.AddressingHasGroupControl(eAddressing);
            _fHasAddressingForDaliSingleDevices = DbHelper.AddressingHasDeviceControl(eAddressing);
        }

        public EnumDaliSystem GetDaliSystemFromModuleInstance(IModuleInstance _mi)
        {
            if (_mi == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_mi)));
            }

            EnumDaliSystem retVal = EnumDaliSystem.Dali1;

            // A module belongs to system 2 when its first valid parameter ID is 120010 or higher.
            // Anything lower, including IDs of system 1, maps to system 1.
            uint paraIdMinFirstModuleSettingsDali2 = 120010;

            if (Parameters.GetParaIdOfFirstModuleParameterInstanceRefWithValidParaId(_mi) >= paraIdMinFirstModuleSettingsDali2)
            {
                retVal = EnumDaliSystem.Dali2;
            }

            return retVal;
        }

        public IDeviceParameterDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            // The enum value is used directly as the system number, so it must convert to 1 or 2
            // for IDs to offset correctly.
            var retVal = new DeviceParameterDaliSystem(m_parameterManager, (uint)_eDaliSystem);

            retVal.DebugMessageEvent += OnDebugMessageEvent;

            return retVal;
        }

        #endregion

        #region Public Methods

        protected void FireDebugMessageEvent(Events.DebugMessageEventArgs e)
        {
            this.DebugMessageEvent?.Invoke(this, e);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void OnDebugMessageEvent(object sender, Events.DebugMessageEventArgs e)
        {
        }

        #endregion
    }
}
