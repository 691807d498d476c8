using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    public class DaliSensorAssignmentManager :
        DisposableBase,
        IDaliSensorAssignmentManager,
        IHasBackgroundWorker,
        IDisposable,
        ICanFireSensorAssignmentChanged,
        ICanFireDebugMsgEvent
    {
        public event EventHandler<SensorAssignmentChangedEventArgs> SensorAssignmentChanged;
        public event EventHandler<LoadDaliSensorsFromEtsProjectCompleteEventArgs> LoadDaliSensorsCompleteEvent;
        public event EventHandler<RunWorkerCompletedEventArgs> LoadDaliSensorsFromGatewayCompleteEvent;
        public event EventHandler<ProgressChangedEventArgs> LoadDaliSensorsFromGatewayProgressChangedEvent;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #region Properties

        public IDaliSensorChannelManager SensorChannelManager { get { return m_sensorChannelManager; } set { m_sensorChannelManager = value; } }
        public IDaliRealSensorManager RealSensorManager { get { return m_realSensorManager; } set { m_realSensorManager = value; } }

        public bool IsWorkerBusy
        {
            get
            {
                return IsLoadDaliSensorsFromGatewayWorkerBusy();
            }
        }

        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }

        public bool UseProjectedName
        {
            get
            {
                return m_realSensorManager.UseProjectedName;
            }
        }

        #endregion

        #region Constructors and destructor

        public DaliSensorAssignmentManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, IDaliSensorChannelManager _daliSensorChannelManager, IDaliRealSensorManager _daliRealSensorManager)
        {
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            if (_project == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            if (_device == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_device"));
            if (_databaseManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));
            if (_daliSensorChannelManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannelManager"));
            if (_daliRealSensorManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorManager"));

            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;
            m_deviceCommunication = _deviceCommunication;
            m_sensorChannelManager = _daliSensorChannelManager;
            m_realSensorManager = _daliRealSensorManager;

            RegisterEventHandlerOfDaliRealSensorManager(m_realSensorManager);
            RegisterEventHandlerOfDaliSensorChannelManager(m_sensorChannelManager);
        }

        #endregion

        public void Init()
        {
        }

        public void AssignRealSensorInstanceToContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer, IDaliRealSensorInstance _daliRealSensorInstance)
        {
            if (_daliRealSensorInstanceContainer == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));
            if (_daliRealSensorInstance == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));

            // Both sides are checked, so one physical instance never ends up in two containers and
            // a container never holds two instances.
            if (_daliRealSensorInstanceContainer.IsAssigned)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' is already assigned]", "_daliRealSensorInstanceContainer"));
            if (_daliRealSensorInstance.IsAssigned)
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' is already assigned]", "_daliRealSensorInstance"));


            // Links the pair in memory first, then saves the container and then the instance. The
            // event fires only after both saves have returned without throwing.
            AssignRealSensorInstanceToContainerWithoutSaving(_daliRealSensorInstanceContainer, _daliRealSensorInstance);
            SaveDaliRealSensorInstanceContainer(_daliRealSensorInstanceContainer);
            SaveDaliRealSensorInstance(_daliRealSensorInstance);

            // Subscribers receive the container, not the instance, as the sensor whose assignment
            // changed.
            FireSensorAssignmentChangedEvent(_daliRealSensorInstanceContainer);
        }

        public bool AssignSelectedSensorInstance()
        {
            bool fResult = false;

            IDaliRealSensorInstance daliRealSensorInstance = GetSingleSelectedDaliRealSensorInstance();
            IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer = GetSelectedDaliRealSensorInstanceContainer();
            
            // Nothing is assigned unless exactly one real sensor instance and one container are
            // selected. A multi-selection gives null here and the method returns false.
            if(daliRealSensorInstance != null && daliRealSensorInstanceContainer != null)
            {
                // This can still throw ArgumentException if either side is already assigned. The
                // selection check does not call CanAssignSensorInstance first.
                AssignRealSensorInstanceToContainer(daliRealSensorInstanceContainer, daliRealSensorInstance);
                fResult = true;
            }

            return fResult;
        }

        public void DeAssignAllSensors()
        {
            foreach (IDaliSensorChannel daliSensorChannel in m_sensorChannelManager.GetEnumerableOfDaliSensorChannels())
            {
                DeAssignAllRealSensorInstancesFromSensorChannel(daliSensorChannel);
            }
        }

        public bool DeAssignBaseSensor(IDaliBaseSensor _baseSensor)
        {
            if (_baseSensor == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baseSensor"));

            bool fResult = false;

            // Only a sensor channel or a single container can be deassigned. Any other
            // IDaliBaseSensor returns false without changing anything.
            if (_baseSensor is IDaliSensorChannel)
            {
                IDaliSensorChannel daliSensorChannel = _baseSensor as IDaliSensorChannel;
                if (daliSensorChannel != null)
                {
                    DeAssignAllRealSensorInstancesFromSensorChannel(daliSensorChannel);
                    fResult = true;
                }
            }
            else if (_baseSensor is IDaliRealSensorInstanceContainer)
            {
                IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer = _baseSensor as IDaliRealSensorInstanceContainer;
                if (daliRealSensorInstanceContainer != null)
                {
                    DeAssignRealSensorInstanceFromContainer(daliRealSensorInstanceContainer);
                    fResult = true;
                }
            }

            return fResult;
        }

        public bool DeAssignSelectedBaseSensor()
        {
            if (!HasSelectedBaseSensor())
                return false;

            IDaliBaseSensor daliBaseSensor = GetSelectedDaliBaseSensor();
            return DeAssignBaseSensor(daliBaseSensor);
        }

        public void DeAssignRealSensor(IDaliRealSensor _daliRealSensor)
        {
            if (_daliRealSensor == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensor"));

            // Only assigned instances are passed on, because DeAssignRealSensorInstance throws for
            // an instance that has no container.
            foreach (IDaliRealSensorInstance daliRealSensorInstance in _daliRealSensor.SensorInstances)
            {
                if (daliRealSensorInstance.IsAssigned)
                {
                    DeAssignRealSensorInstance(daliRealSensorInstance);
                }
            }
        }

        public void DeAssignRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
        {
            if (_daliRealSensorInstance == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));

            // If the instance is not assigned, this container is null and the next call throws
            // ArgumentNullException naming the container, not the instance.
            IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer = _daliRealSensorInstance.AssignedSensorInstanceContainer;
            DeAssignRealSensorInstanceFromContainer(daliRealSensorInstanceContainer);
        }

        public void DeAssignRealSensorInstanceFromContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
        {
            if (_daliRealSensorInstanceContainer == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));

            // This throws on an unassigned container rather than returning quietly. Callers must
            // check IsAssigned first, as CanDeAssignBaseSensor does for the selected sensor.
            if (_daliRealSensorInstanceContainer.AssignedSensorInstance == null)
                throw new InvalidOperationException(string.Format("Incorrect property. ['{0}.{1}' is 'null', but it must be initialized before]", "_daliRealSensorInstanceContainer", "AssignedSensorInstance"));

            // The instance is captured before the link is cleared, because afterwards the
            // container no longer refers to it and it could not be saved.
            IDaliRealSensorInstance daliRealSensorInstance = _daliRealSensorInstanceContainer.AssignedSensorInstance;

            DeAssignRealSensorInstanceFromContainerWithoutSaving(_daliRealSensorInstanceContainer);

            SaveDaliRealSensorInstanceContainer(_daliRealSensorInstanceContainer);
            SaveDaliRealSensorInstance(daliRealSensorInstance);
        }

        public void DeAssignAllRealSensorInstancesFromSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            if (_daliSensorChannel == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannel"));

            // A container with no assigned instance is skipped here. Calling
            // DeAssignRealSensorInstanceFromContainerWithoutSaving on it would throw
            // InvalidOperationException.
            foreach (IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer in _daliSensorChannel.SensorInstanceContainers)
            {
                IDaliRealSensorInstance daliRealSensorInstance = daliRealSensorInstanceContainer.AssignedSensorInstance;
                if (daliRealSensorInstance != null)
                {
                    // Clears both sides of the link in memory before anything is written, so the
                    // instance is saved already showing no container.
                    DeAssignRealSensorInstanceFromContainerWithoutSaving(daliRealSensorInstanceContainer);
                    // Only the sensor instance is saved inside the loop. The containers are
                    // written once, through the single channel save after the loop, instead of
                    // once per container.
                    SaveDaliRealSensorInstance(daliRealSensorInstance);
                }
            }

            // The channel is saved even when none of its containers was assigned, so a call on an
            // empty channel still writes the channel.
            SaveDaliSensorChannel(_daliSensorChannel);
        }

        public bool CanAssignSelectedSensorInstance()
        {
            bool fResult = false;

            IDaliRealSensorInstance daliRealSensorInstance = GetSingleSelectedDaliRealSensorInstance();
            IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer = GetSelectedDaliRealSensorInstanceContainer();
            
            if(daliRealSensorInstance != null && daliRealSensorInstanceContainer != null)
            {
                fResult = CanAssignSensorInstance(daliRealSensorInstanceContainer, daliRealSensorInstance);
            }

            return fResult;
        }

        public bool CanAssignSensorInstance(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer, IDaliRealSensorInstance _daliRealSensorInstance)
        {
            if (_daliRealSensorInstanceContainer == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));
            if (_daliRealSensorInstance == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));

            return _daliRealSensorInstanceContainer.CanAssignRealSensorInstance(_daliRealSensorInstance);
        }

        public bool CanDeAssignSelectedBaseSensor()
        {
            bool fResult = false;

            if (HasSelectedBaseSensor())
            {
                IDaliBaseSensor daliBaseSensor = GetSelectedDaliBaseSensor();
                if (daliBaseSensor != null)
                {
                    fResult = CanDeAssignBaseSensor(daliBaseSensor);
                }
            }

            return fResult;
        }

        public bool CanDeAssignBaseSensor(IDaliBaseSensor _baseSensor)
        {
            if (_baseSensor == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baseSensor"));

            bool fResult = false;

            if (_baseSensor is IDaliSensorChannel)
            {
                fResult = (_baseSensor as IDaliSensorChannel).HasAssignedRealSensorInstanceContainers;
            }
            else if (_baseSensor is IDaliRealSensorInstanceContainer)
            {
                fResult = (_baseSensor as IDaliRealSensorInstanceContainer).IsAssigned;
            }

            return fResult;
        }

        /// <summary>
        /// Returns true only if at least one stored sensor was missing from the given list and was
        /// removed. An empty list marks every stored sensor as unknown.
        /// </summary>
        public bool CheckAndRemoveUnknownDaliRealSensors(List<IDaliRealSensor> _liFoundExistingDaliRealSensors)
        {
            string sMethodName = string.Format("{0}.{1}", this.GetType().Name, new StackFrame().GetMethod().Name);
            LogDebugMsg("Function '{0}(...)' called", sMethodName);

            bool fChanged = false;
            List<IDaliRealSensor> listUnknownDaliRealSensors = new List<IDaliRealSensor>();

            // 1st: find unknown real DALI-2 sensors in database (i.e. sensors that don't exist physically in the device)
            foreach(IDaliRealSensor daliRealSensor in m_realSensorManager.GetEnumerableOfDaliRealSensors())
            {
                // Sensors are matched by long address only, so a sensor whose short address
                // changed on the gateway is still treated as known.
                if(!DaliRealSensorManager.HasRealSensorWithLongAddress(daliRealSensor.LongAddress, _liFoundExistingDaliRealSensors))
                {
                    listUnknownDaliRealSensors.Add(daliRealSensor);
                }
            }

            if(listUnknownDaliRealSensors.Count > 0)
            {
                LogDebugMsg("  Number of unknown real DALI-2 sensor(s) to remove: {0}", listUnknownDaliRealSensors.Count);

                // 2nd: deassign unknown real DALI-2 sensors (if they're assigned)
                foreach(IDaliRealSensor daliRealSensor in listUnknownDaliRealSensors)
                {
                    // Assigned sensors must be deassigned first, because only not-assigned sensors
                    // are passed to the removal below.
                    if(daliRealSensor.HasAssignedRealSensorInstance)
                    {
                        DeAssignRealSensor(daliRealSensor);
                    }
                }
                // 3rd: remove unknown real DALI-2 sensors from database
                m_realSensorManager.RemoveNotAssignedDaliRealSensors(listUnknownDaliRealSensors);

                fChanged = true;
            }

            return fChanged;
        }

        #region Functions for starting action asynchronously

        public void DoCancelWorker()
        {
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (IsWorkerBusy)
            {
                DoCancelWorker();
            }
        }

        public void DoLoadDaliSensorsFromGateway(bool _fPartialCommissioning)
        {
            // This object is passed as a listener and the real sensor manager is passed to itself.
            // The call returns at once, and results arrive through the gateway completion and
            // progress events relayed below.
            m_realSensorManager.DoLoadDaliSensorsFromGateway(m_databaseManager, m_eDaliSystem, this, m_realSensorManager, _fPartialCommissioning);
        }

        public bool IsLoadDaliSensorsFromGatewayWorkerBusy()
        {
            if (m_realSensorManager == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_realSensorManager"));

            return m_realSensorManager.IsLoadDaliSensorsFromGatewayWorkerBusy();
        }

        public void DoCancelLoadDaliSensorsFromGateway()
        {
            if (m_realSensorManager == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_realSensorManager"));

            m_realSensorManager.DoCancelLoadDaliSensorsFromGateway();
        }

        #endregion

        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed) return;

            if (_fDisposing)
            {
                UnregisterEventHandlerOfDaliRealSensorManager(m_realSensorManager);
                UnregisterEventHandlerOfDaliVirtualDeviceManager(m_sensorChannelManager);
            }

            base.Dispose(_fDisposing);
        }

        private void RegisterEventHandlerOfDaliRealSensorManager(IDaliRealSensorManager _daliRealSensorManager)
        {
            if (_daliRealSensorManager == null)
                return;

            // NOTE: Be on the safe side. Avoids invalid multiple subscription.
            UnregisterEventHandlerOfDaliRealSensorManager(_daliRealSensorManager);

            // The same handler is attached to both managers. It does nothing until both report
            // Loaded, so it can run twice and fire the completion event only once.
            _daliRealSensorManager.LoadDaliSensorsFromEtsProjectCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSensorManager_LoadDaliSensorsFromEtsProjectCompleteEvent);
            _daliRealSensorManager.LoadDaliSensorsFromGatewayCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliRealSensorManager_LoadDaliSensorsFromGatewayCompleteEvent);
            _daliRealSensorManager.LoadDaliSensorsFromGatewayProgressChangedEvent += new EventHandler<ProgressChangedEventArgs>(OnDaliRealSensorManager_LoadDaliSensorsFromGatewayProgressChangedEvent);
            _daliRealSensorManager.RealSensorChanged += new EventHandler<RealSensorChangedEventArgs>(OnDaliRealSensorManager_RealSensorChanged);
        }

        private void UnregisterEventHandlerOfDaliRealSensorManager(IDaliRealSensorManager _daliRealSensorManager)
        {
            if (_daliRealSensorManager == null)
                return;

            _daliRealSensorManager.LoadDaliSensorsFromEtsProjectCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSensorManager_LoadDaliSensorsFromEtsProjectCompleteEvent);
            _daliRealSensorManager.LoadDaliSensorsFromGatewayCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliRealSensorManager_LoadDaliSensorsFromGatewayCompleteEvent);
            _daliRealSensorManager.LoadDaliSensorsFromGatewayProgressChangedEvent -= new EventHandler<ProgressChangedEventArgs>(OnDaliRealSensorManager_LoadDaliSensorsFromGatewayProgressChangedEvent);
            _daliRealSensorManager.RealSensorChanged -= new EventHandler<RealSensorChangedEventArgs>(OnDaliRealSensorManager_RealSensorChanged);
        }

        private void RegisterEventHandlerOfDaliSensorChannelManager(IDaliSensorChannelManager _daliSensorChannelManager)
        {
            if (_daliSensorChannelManager == null)
                return;

            // NOTE: Be on the safe side. Avoids invalid multiple subscription.
            UnregisterEventHandlerOfDaliVirtualDeviceManager(_daliSensorChannelManager);

            _daliSensorChannelManager.LoadDaliSensorsFromEtsProjectCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSensorManager_LoadDaliSensorsFromEtsProjectCompleteEvent);
        }

        private void UnregisterEventHandlerOfDaliVirtualDeviceManager(IDaliSensorChannelManager _daliSensorChannelManager)
        {
            if (_daliSensorChannelManager == null)
                return;

            _daliSensorChannelManager.LoadDaliSensorsFromEtsProjectCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSensorManager_LoadDaliSensorsFromEtsProjectCompleteEvent);
        }

        private void OnDaliSensorManager_LoadDaliSensorsFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            // wait until DALI-2 sensors are loaded, then...
            bool fIsRealDaliSensorManagerLoaded = m_realSensorManager.State == EnumDaliSensorManagerState.Loaded;
            bool fIsDaliSensorChannelManagerLoaded = m_sensorChannelManager.State == EnumDaliSensorManagerState.Loaded;
            // Each manager raises its own load-complete event. The first one to arrive finds the
            // other not yet Loaded and returns without firing anything.
            if (fIsRealDaliSensorManagerLoaded && fIsDaliSensorChannelManagerLoaded)
            {
                Exception exError = null;

                try
                {
                    // Saved assignments are restored only when sensors are enabled for this DALI
                    // system. The assignment states below are refreshed either way.
                    if (m_databaseManager.DeviceParameters.AreDaliSensorsEnabled(m_eDaliSystem))
                    {
                        // assign DALI-2 sensor instance containers to DALI-2 sensor instances
                        AssignDaliRealSensorInstanceContainersToDaliRealSensorInstancesAfterLoadingFromEtsProject();
                    }
                    
                    // update state of DALI-2 real sensors
                    m_realSensorManager.UpdateAssignmentStateOfAllDaliRealSensors();
                    // update state of DALI-2 sensor channels
                    m_sensorChannelManager.UpdateAssignmentStateOfAllDaliSensorChannels();

                    if (m_log.IsDebugEnabled)
                    {
                        LogDebugOutputForLoadedDaliSensors();
                    }
                }
                catch (Exception e1)
                {
                    exError = e1;
                }

                FireLoadDaliSensorsCompleteEvent(exError);
            }
        }

        private void OnDaliRealSensorManager_LoadDaliSensorsFromGatewayCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            string sClassName = GetType().Name;
            if (e.Error != null)
            {
                LogDebugMsg("{0}: Searching real DALI-2 sensors failed", sClassName);
                LogDebugMsg("{0}: {1}", sClassName, e.Error.Message);
            }
            else if (e.Cancelled)
            {
                LogDebugMsg("{0}: Searching real DALI-2 sensors cancelled", sClassName);
            }
            else
            {
                LogDebugMsg("{0}: Searching real DALI-2 sensors successful", sClassName);
            }

            FireLoadDaliSensorsFromGatewayCompleteEvent(e);
        }

        private void OnDaliRealSensorManager_LoadDaliSensorsFromGatewayProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            FireLoadDaliSensorsFromGatewayProgressChangedEvent(e);
        }

        private void OnDaliRealSensorManager_RealSensorChanged(object sender, RealSensorChangedEventArgs e)
        {
            IDaliRealSensor daliRealSensor = e.Sensor;
            if (daliRealSensor == null)
                return;

            OnDaliRealSensor_PropertyChanged(daliRealSensor, e.EventArgs);
        }

        private void OnDaliRealSensor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Name":
                    break;
                case "AssignedName":
                    break;
            }
        }

        /// <summary>
        /// Rebuilds in-memory links from the prepared short address and instance number stored on
        /// each container. Nothing is saved here.
        /// </summary>
        private void AssignDaliRealSensorInstanceContainersToDaliRealSensorInstancesAfterLoadingFromEtsProject()
        {
            List<IDaliSensorChannel> liDaliSensorChannels = new List<IDaliSensorChannel>();
            m_sensorChannelManager.GetDaliSensorChannels(ref liDaliSensorChannels);

            foreach (IDaliSensorChannel daliSensorChannel in liDaliSensorChannels)
            {
                foreach (IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer in daliSensorChannel.SensorInstanceContainers)
                {
                    if (daliRealSensorInstanceContainer.IsPreparedForAssignment)
                    {
                        // Lookup uses the short address and instance number, not the long address.
                        // A sensor readdressed on the gateway would not be found and its channel
                        // would be reset.
                        byte btShortAddressOfAssignedSensor = daliRealSensorInstanceContainer.PreparedEtsShortAddressOfAssignedSensor;
                        uint uiInstanceNumberOfAssignedSensorInstance = daliRealSensorInstanceContainer.PreparedInstanceNumberOfAssignedSensorInstance;
                        IDaliRealSensorInstance daliRealSensorInstance = m_realSensorManager.GetDaliRealSensorInstance(btShortAddressOfAssignedSensor, uiInstanceNumberOfAssignedSensorInstance);
                        if (daliRealSensorInstance != null)
                        {
                            if (CheckCompatibilityOfDaliRealSensorInstanceToContainer(daliRealSensorInstanceContainer, daliRealSensorInstance))
                            {
                                AssignRealSensorInstanceToContainerWithoutSaving(daliRealSensorInstanceContainer, daliRealSensorInstance);
                            }
                            else
                            {
                                string sError = string.Format("Incompatible DALI-2 sensor instance types detected (Sensor instance [Type: {0}]; Sensor instance container: [Type: {1}]).", Convert.ToString((byte)daliRealSensorInstance.Type), Convert.ToString((byte)daliRealSensorInstanceContainer.Type));
                                LogErrorMsg(sError);

                                // One mismatched container clears every container of the whole
                                // channel, including those already linked in this loop.
                                ResetAssignmentsOfDaliSensorChannel(daliSensorChannel);
                            }
                        }
                        else
                        {
                            // Resets the whole channel when the referenced instance is missing,
                            // for example after unknown sensors were removed.
                            ResetAssignmentsOfDaliSensorChannel(daliSensorChannel);

                            string sError = string.Format("Couldn't assign real DALI-2 sensor instance to sensor channel (Name: '{0}', Instance no: {1}). Sensor instance (Parent SA: {2}, Instance no: {3}) not found.", daliSensorChannel.Name, daliSensorChannel.InstanceNumber, btShortAddressOfAssignedSensor, uiInstanceNumberOfAssignedSensorInstance);
                            LogErrorMsg(sError);
                        }
                    }
                }
            }
        }

        private void AssignRealSensorInstanceToContainerWithoutSaving(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer, IDaliRealSensorInstance _daliRealSensorInstance)
        {
            if (_daliRealSensorInstanceContainer == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));
            if (_daliRealSensorInstance == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));

            // NOTE: 'PreparedEtsShortAddressOfAssignedSensor' and 'PreparedInstanceNumberOfAssignedSensorInstance' are NOT resetted here!
            _daliRealSensorInstanceContainer.AssignRealSensorInstance(_daliRealSensorInstance);

            // NOTE: Create relation between real DALI-2 sensor instances to DALI-2 sensor instance containers by instance no.
            _daliRealSensorInstance.AssignSensorInstanceContainer(_daliRealSensorInstanceContainer);
        }

        private void DeAssignRealSensorInstanceFromContainerWithoutSaving(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
        {
            if (_daliRealSensorInstanceContainer == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));
            if (_daliRealSensorInstanceContainer.AssignedSensorInstance == null)
                throw new InvalidOperationException(string.Format("Incorrect property. ['{0}.{1}' is 'null', but it must be initialized before]", "_daliRealSensorInstanceContainer", "AssignedSensorInstance"));

            // The instance is unlinked before the container, because the container's
            // AssignedSensorInstance is the only path to the instance.
            _daliRealSensorInstanceContainer.AssignedSensorInstance.DeAssignSensorInstanceContainer();
            _daliRealSensorInstanceContainer.DeAssignRealSensorInstance();
        }

        private bool CheckCompatibilityOfDaliRealSensorInstanceToContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer, IDaliRealSensorInstance _daliRealSensorInstance)
        {
            bool fResult = false;

            EnumDaliSensorInstanceType eDaliSensorInstanceTypeOfContainer = _daliRealSensorInstanceContainer.Type;
            EnumDaliSensorInstanceType eDaliSensorInstanceTypeOfInstance = _daliRealSensorInstance.Type;

            // Compatibility means the instance type and the container type are the same, and
            // nothing else is compared.
            if (eDaliSensorInstanceTypeOfContainer == eDaliSensorInstanceTypeOfInstance)
                fResult = true;

            return fResult;
        }

        protected void FireSensorAssignmentChangedEvent(IDaliBaseSensor _daliBaseSensor)
        {
            SensorAssignmentChangedEventArgs e = new SensorAssignmentChangedEventArgs(_daliBaseSensor);
            SensorAssignmentChanged?.Invoke(this, e);
        }

        protected void FireLoadDaliSensorsCompleteEvent(Exception _exError)
        {
            LoadDaliSensorsFromEtsProjectCompleteEventArgs e = new LoadDaliSensorsFromEtsProjectCompleteEventArgs(_exError);
            FireLoadDaliSensorsCompleteEvent(e);
        }

        protected void FireLoadDaliSensorsCompleteEvent(LoadDaliSensorsFromEtsProjectCompleteEventArgs e)
        {
            LoadDaliSensorsCompleteEvent?.Invoke(this, e);
        }

        protected void FireLoadDaliSensorsFromGatewayCompleteEvent(RunWorkerCompletedEventArgs _e)
        {
            LoadDaliSensorsFromGatewayCompleteEvent?.Invoke(this, _e);
        }
        
        protected void FireLoadDaliSensorsFromGatewayProgressChangedEvent(ProgressChangedEventArgs _e)
        {
            LoadDaliSensorsFromGatewayProgressChangedEvent?.Invoke(this, _e);
        }

        private IDaliBaseSensor GetSelectedDaliBaseSensor()
        {
            return m_sensorChannelManager.GetSelectedDaliBaseSensor();
        }

        private IDaliRealSensorInstanceContainer GetSelectedDaliRealSensorInstanceContainer()
        {
            return m_sensorChannelManager.GetSelectedDaliRealSensorInstanceContainer();
        }

        private IDaliSensorChannel GetSelectedDaliSensorChannel()
        {
            return m_sensorChannelManager.GetSelectedDaliSensorChannel();
        }

        /// <summary>
        /// Returns null unless exactly one real sensor instance is selected, so multiple selections
        /// are rejected rather than reduced to the first one.
        /// </summary>
        private IDaliRealSensorInstance GetSingleSelectedDaliRealSensorInstance()
        {
            IDaliRealSensorInstance daliRealSensorInstanceResult = null;

            List<IDaliRealSensorInstance> liDaliRealSensorInstances = new List<IDaliRealSensorInstance>();
            m_realSensorManager.GetSelectedDaliRealSensorInstances(ref liDaliRealSensorInstances);

            if (liDaliRealSensorInstances.Count == 1)
            {
                daliRealSensorInstanceResult = liDaliRealSensorInstances.ElementAt(0);
            }

            return daliRealSensorInstanceResult;
        }

        private bool HasSelectedBaseSensor()
        {
            // True when either a channel or a container is selected, which matches the two kinds
            // DeAssignBaseSensor handles.
            return (HasSelectedSensorChannel() || HasSelectedRealSensorInstanceContainer());
        }

        private bool HasSelectedRealSensorInstanceContainer()
        {
            return (GetSelectedDaliRealSensorInstanceContainer() != null);
        }

        private bool HasSelectedSensorChannel()
        {
            return (GetSelectedDaliSensorChannel() != null);
        }
            
        private void ResetAssignmentsOfDaliSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            string sCaption = string.Format("Name: \"{0}\"; Instance no: {1}", _daliSensorChannel.Name, _daliSensorChannel.InstanceNumber);
            string sMethodName = string.Format("{0}.{1}", this.GetType().Name, new StackFrame().GetMethod().Name);
            LogDebugMsg("Function '{0}({1})' called", sMethodName, sCaption);

            bool fIsChanged = false;
            // Both sides are cleared here, so instances linked earlier in the post-load pass no
            // longer refer to the container.
            foreach (IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer in _daliSensorChannel.SensorInstanceContainers)
            {
                // NOTE: Deassigns all DALI-2 sensor instance containers.
                if (daliRealSensorInstanceContainer.AssignedSensorInstance != null)
                    daliRealSensorInstanceContainer.AssignedSensorInstance.DeAssignSensorInstanceContainer();
                daliRealSensorInstanceContainer.DeAssignRealSensorInstance();
            }

            // fIsChanged is never set in this method, so this save does not run.
            if (fIsChanged)
            {
                SaveDaliSensorChannel(_daliSensorChannel);
            }
        }

        private void SaveDaliRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
        {
            m_realSensorManager.SaveDaliRealSensorInstance(_daliRealSensorInstance);
        }

        private void SaveDaliRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
        {
            m_sensorChannelManager.SaveDaliRealSensorInstanceContainer(_daliRealSensorInstanceContainer);
        }

        private void SaveDaliSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            m_sensorChannelManager.SaveDaliSensorChannel(_daliSensorChannel);
        }

        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // Every logged line is prefixed with the numeric value of the DALI system, so output
            // from the two gateway systems can be told apart.
            return String.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            return String.Format("{0}{1}", GetDaliSystemPrefix(DaliSystem), _sFormat);
        }

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // The prefix is added to the format string and not to the arguments, so braces in the
            // prefix would break String.Format.
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Debug(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        private void LogDebugOutputForLoadedDaliSensors()
        {
            LogDebugMsg("DALI-2 sensors loaded:");
            ShowDebugMsgNewLine();

            if(m_realSensorManager.HasDaliBaseSensor())
            {
                LogDebugMsg("Real DALI-2 sensors:");

                foreach (IDaliRealSensor daliRealSensor in m_realSensorManager.GetEnumerableOfDaliRealSensors())
                {
                    // Shown as two hex digits for the short address and six hex digits for the
                    // long address. For example, short address 5 prints as 0x05 and long address
                    // 0x1A2B3C prints as 0x1A2B3C.
                    LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, AssignmentState: {4}", daliRealSensor.InstanceNumber, daliRealSensor.Name, daliRealSensor.ShortAddress, daliRealSensor.LongAddress, daliRealSensor.AssignmentState.ToString());
                }
            }
            else
            {
                LogDebugMsg("No real DALI-2 sensors loaded!");
            }

            ShowDebugMsgNewLine();
            if(m_sensorChannelManager.HasDaliBaseSensor())
            {
                LogDebugMsg("DALI-2 sensor channels:");

                foreach (IDaliSensorChannel daliSensorChannel in m_sensorChannelManager.GetEnumerableOfDaliSensorChannels())
                {
                    LogDebugMsg("  No.: {0,2}, Name: {1}, DeviceType: {2}, AssignmentState: {3}", daliSensorChannel.InstanceNumber, daliSensorChannel.Name, daliSensorChannel.SensorType.ToString(), daliSensorChannel.AssignmentState.ToString());
                }
            }
            else
            {
                LogDebugMsg("No DALI-2 sensor channels loaded!");
            }
            ShowDebugMsgNewLine();
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Error(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        private void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Warning(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }

        //NOTE: constant for indentation of (nested) output lines
        private const string sINDENT = "  ";

        private ILogger m_log;
        private readonly IProject m_project;
        private IDevice m_device;

        /// <summary>
        /// DALI system (enum.: DALI-2 Gateway 0; DALI-2 Gateway 1)
        /// </summary>
        protected EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Provides access to the proprietary DALI GW DCA device database file
        /// </summary>
        protected IDatabaseManager m_databaseManager;

        private IDeviceCommunication m_deviceCommunication;

        private IDaliSensorChannelManager m_sensorChannelManager;
        private IDaliRealSensorManager m_realSensorManager;
    }
}
