using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using Dratalix.Knx.Ets.Sdk.Project;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public class DaliSensorChannelManager : DaliSensorManager, IDaliSensorChannelManager, ICanFireSensorChannelChanged
    {
        #region Property Members

        private bool m_fUseProjectedName;
        private ILoadDaliSensorChannelsFromEtsProjectWorker m_loadDaliSensorChannelsFromEtsProjectWorker;

        public bool IsWorkerBusy { get { return GetIsWorkerBusy(); } }
        public bool UseProjectedName { get { return m_fUseProjectedName; } set { m_fUseProjectedName = value; } }
        #endregion

        #region Event Members
        public event EventHandler<SensorChannelChangedEventArgs> SensorChannelChanged;
        #endregion

        #region Constructors
        public DaliSensorChannelManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager)
            : base(_log, _project, _device, _eDaliSystem, _databaseManager)
        {
            m_fUseProjectedName = false;
            InitLoadDaliSensorChannelsFromEtsProjectWorker();
            return;
        }
        #endregion

        #region IDaliSensorChannelManager members

        public void DoCancelLoadDaliSensorChannelsFromEtsProject()
        {
            m_loadDaliSensorChannelsFromEtsProjectWorker?.DoCancel();
            return;
        }

        #endregion
        #region IDaliSensorManager members
        public void DoCancelWorker()
        {
            DoCancelLoadDaliSensorChannelsFromEtsProject();
            return;
        }

        public void DoCancelWorkerIfIsBusy()
        {
            // Cancels only while a load is running, so a call on an idle worker is a no-op.
            if (IsLoadDaliSensorChannelsFromEtsProjectWorkerBusy())
            {
                DoCancelLoadDaliSensorChannelsFromEtsProject();
            }
            return;
        }

        public void DoLoadDaliSensorChannelsFromEtsProject()
        {
            // The state is reset before the asynchronous load starts; progress events then set it
            // to Loading and a successful completion sets it to Loaded.
            m_eDaliSensorManagerState = EnumDaliSensorManagerState.Unknown;
            DoLoadDaliSensorChannelsFromEtsProject(m_eDaliSystem);
            return;
        }

        public bool IsLoadDaliSensorChannelsFromEtsProjectWorkerBusy()
        {
            // Throws after Dispose, because disposal sets the worker field to null.
            return m_loadDaliSensorChannelsFromEtsProjectWorker.IsBusy;
        }

        public IDaliBaseSensor GetSelectedDaliBaseSensor()
        {
            IDaliBaseSensor selectedBaseSensor = null;

            foreach (IDaliSensorChannel daliSensorChannel in GetEnumerableOfDaliSensorChannels())
            {
                // A selected channel wins over its own instance containers, and the first selected
                // item found in channel order is returned.
                if (IsMatchDaliBaseSensor(daliSensorChannel, true, null))
                {
                    selectedBaseSensor = daliSensorChannel;
                    break;
                }

                foreach (IDaliRealSensorInstanceContainer daliSensorRealInstance in daliSensorChannel.SensorInstanceContainers)
                {
                    if (IsMatchDaliBaseSensor(daliSensorRealInstance, true, null))
                    {
                        selectedBaseSensor = daliSensorRealInstance;
                        break;
                    }

                    // This check only stops the inner loop, which the break above already does;
                    // the check after the inner loop stops the outer loop once a container matched.
                    if (selectedBaseSensor != null)
                    {
                        break;
                    }
                }

                if (selectedBaseSensor != null)
                {
                    break;
                }
            }
            // Returns null when nothing is selected.
            return selectedBaseSensor;
        }

        /// <summary>
        /// Null when no selection exists or when the selected item is an instance container.
        /// </summary>
        public IDaliSensorChannel GetSelectedDaliSensorChannel()
        {
            return GetSelectedDaliBaseSensor() as IDaliSensorChannel;
        }

        /// <summary>
        /// Null when no selection exists or when the selected item is a channel.
        /// </summary>
        public IDaliRealSensorInstanceContainer GetSelectedDaliRealSensorInstanceContainer()
        {
            return GetSelectedDaliBaseSensor() as IDaliRealSensorInstanceContainer;
        }

        /// <summary>
        /// Channel numbers run from 1 to 32 and container numbers from 1 to 2. Zero throws
        /// ArgumentOutOfRangeException and values above the upper bound throw ArgumentException. A
        /// channel that is not found yields null.
        /// </summary>
        public IDaliRealSensorInstanceContainer GetDaliRealSensorInstanceContainer(uint _nInstanceNumberSensorChannel, uint _nInstanceNumberSensorInstanceContainer)
        {
            if (_nInstanceNumberSensorChannel < 1u)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nInstanceNumberSensorChannel), _nInstanceNumberSensorChannel.ToString()));
            }
            else if (_nInstanceNumberSensorChannel > 32u)
            {
                throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", nameof(_nInstanceNumberSensorChannel), 32u));
            }

            if (_nInstanceNumberSensorInstanceContainer < 1u)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nInstanceNumberSensorInstanceContainer), _nInstanceNumberSensorInstanceContainer.ToString()));
            }
            else if (_nInstanceNumberSensorInstanceContainer > 2u)
            {
                throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", nameof(_nInstanceNumberSensorInstanceContainer), 2u));
            }

            IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer = null;
            IDaliSensorChannel daliSensorChannel = GetDaliSensorChannelFromInstanceNumber(_nInstanceNumberSensorChannel);

            if (daliSensorChannel != null)
            {
                daliRealSensorInstanceContainer = daliSensorChannel.GetDaliRealSensorInstanceContainer(_nInstanceNumberSensorInstanceContainer);
            }
            return daliRealSensorInstanceContainer;
        }

        /// <summary>
        /// Numbers start at 1 and go up to 32. Returns the first channel with that number, or null
        /// when none is cached.
        /// </summary>
        public IDaliSensorChannel GetDaliSensorChannelFromInstanceNumber(uint _nInstanceNumber)
        {
            if (_nInstanceNumber < 1u)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nInstanceNumber), _nInstanceNumber.ToString()));
            }
            else if (_nInstanceNumber > 32u)
            {
                throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", nameof(_nInstanceNumber), 32u));
            }

            IDaliSensorChannel daliSensorChannelResult = null;

            foreach (IDaliSensorChannel daliSensorChannel in GetEnumerableOfDaliSensorChannels())
            {
                if (daliSensorChannel.InstanceNumber == _nInstanceNumber)
                {
                    daliSensorChannelResult = daliSensorChannel;
                    break;
                }
            }
            return daliSensorChannelResult;
        }

        public int GetDaliSensorChannels(ref List<IDaliSensorChannel> _liDaliSensorChannels)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // This clear is repeated by the overload below, so the list always ends up empty
            // before it is filled.
            CSHelper.CreateOrClearList<IDaliSensorChannel>(ref _liDaliSensorChannels);

            int nResult = GetDaliSensorChannels(ref _liDaliSensorChannels, null, null);

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
            return nResult;
        }

        /// <summary>
        /// A null filter value accepts every channel for that criterion. The list is created or
        /// cleared first, and the returned count equals the number of items added.
        /// </summary>
        public int GetDaliSensorChannels(ref List<IDaliSensorChannel> _liDaliSensorChannels, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            int nResult = 0;
            CSHelper.CreateOrClearList<IDaliSensorChannel>(ref _liDaliSensorChannels);

            foreach (IDaliSensorChannel daliSensorChannel in GetEnumerableOfDaliSensorChannels())
            {
                if (IsMatchDaliBaseSensor(daliSensorChannel, _fnIsSelected, _enState))
                {
                    _liDaliSensorChannels.Add(daliSensorChannel);
                    nResult++;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
            return nResult;
        }

        public IEnumerable<IDaliSensorChannel> GetEnumerableOfDaliSensorChannels()
        {
            // The query is lazy, so each enumeration reads the current contents of the base sensor
            // list rather than a snapshot.
            IEnumerable<IDaliSensorChannel> enumerableOfIDaliSensorChannel = GetDaliBaseSensors().Where(baseDevice => baseDevice is IDaliSensorChannel).Cast<IDaliSensorChannel>();
            return enumerableOfIDaliSensorChannel;
        }

        /// <summary>
        /// Builds a full temporary list only to test whether the count is at least one.
        /// </summary>
        public bool HasDaliSensorChannel()
        {
            var liDaliSensorChannels = new List<IDaliSensorChannel>();
            return GetDaliSensorChannels(ref liDaliSensorChannels) > 0;
        }

        public string RenameDaliSensorChannel(IDaliSensorChannel _daliSensorChannel, string _sName)
        {
            string sResult = _sName;

            // The UTF-8 name representation of the DALI sensor may contain more bytes than the maximum size of the name representation.
            long nameMaxSizeInByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliSensorChannels.GetSensorChannel(_daliSensorChannel.InstanceNumber).GetNameMaxSizeInByte();
            // Names within the byte limit are kept as given; only longer ones are cut. The limit
            // counts UTF-8 bytes, not characters, so a name of 10 characters with 3 umlauts takes
            // 13 bytes.
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > nameMaxSizeInByte)
            {
                sResult = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)nameMaxSizeInByte);
            }

            // Finally useable name argument
            _daliSensorChannel.Name = sResult;
            return sResult;
        }

        public void SaveDaliSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            string sArgs = string.Format("\"{0}\"", _daliSensorChannel.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sArgs);

            m_databaseManager.SaveDaliSensorChannelToDatabase(m_eDaliSystem, _daliSensorChannel);           
        }

        public void SaveDaliRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
        {
            string sArgs = string.Format("\"{0}\"", _daliRealSensorInstanceContainer.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sArgs);

            m_databaseManager.SaveDaliRealSensorInstanceContainerToDatabase(m_eDaliSystem, _daliRealSensorInstanceContainer);
        }

        public void UpdateAssignmentStateOfAllDaliSensorChannels()
        {
            foreach (IDaliSensorChannel daliSensorChannel in GetEnumerableOfDaliSensorChannels())
            {
                daliSensorChannel.UpdateAssignmentState();
            }
            return;
        }
        #endregion
        #region Overridden Type's members
        protected override void Dispose(bool _fDisposing)
        {
            // Repeated Dispose calls return here without touching the worker or the base again.
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                // The worker is released only on explicit disposal, not during finalization, and
                // before the base class is disposed.
                DisposeWorker();
            }

            base.Dispose(_fDisposing);
            return;
        }
        #endregion

        #region Private workers helper
        private void DisposeWorker()
        {
            if (m_loadDaliSensorChannelsFromEtsProjectWorker != null)
            {
                // Handlers are detached before the worker is disposed, so a late completion or
                // progress event does not reach this disposed manager.
                UnregisterEventHandlerOfLoadDaliSensorChannelsFromEtsProjectWorker(m_loadDaliSensorChannelsFromEtsProjectWorker);

                m_loadDaliSensorChannelsFromEtsProjectWorker.Dispose();
                m_loadDaliSensorChannelsFromEtsProjectWorker = null;
            }
            return;
        }

        private bool GetIsWorkerBusy()
        {
            return IsLoadDaliSensorChannelsFromEtsProjectWorkerBusy();
        }

        private void InitLoadDaliSensorChannelsFromEtsProjectWorker()
        {
            // Returns early when a worker already exists, so a second call does not create and
            // wire a second one.
            if (m_loadDaliSensorChannelsFromEtsProjectWorker != null)
            {
                return;
            }
            m_loadDaliSensorChannelsFromEtsProjectWorker = new LoadDaliSensorChannelsFromEtsProjectWorker(m_log);
            RegisterEventHandlerOfLoadDaliSensorChannelsFromEtsProjectWorker(m_loadDaliSensorChannelsFromEtsProjectWorker);
            return;
        }

        private void RegisterEventHandlerOfLoadDaliSensorChannelsFromEtsProjectWorker(ILoadDaliSensorChannelsFromEtsProjectWorker _loadDaliSensorChannelsFromEtsProjectWorker)
        {
            if (_loadDaliSensorChannelsFromEtsProjectWorker == null)
            {
                return;
            }
            // Detaching first means registering the same worker again never doubles the handlers.
            UnregisterEventHandlerOfLoadDaliSensorChannelsFromEtsProjectWorker(_loadDaliSensorChannelsFromEtsProjectWorker);

            _loadDaliSensorChannelsFromEtsProjectWorker.CompleteEvent += OnLoadDaliSensorChannelsFromEtsProjectCompleteEvent;
            _loadDaliSensorChannelsFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliSensorChannelsFromEtsProjectProgressChangedEvent;
            _loadDaliSensorChannelsFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;
            return;
        }

        private void UnregisterEventHandlerOfLoadDaliSensorChannelsFromEtsProjectWorker(ILoadDaliSensorChannelsFromEtsProjectWorker _loadDaliSensorChannelsFromEtsProjectWorker)
        {
            if (_loadDaliSensorChannelsFromEtsProjectWorker == null)
            {
                return;
            }
            _loadDaliSensorChannelsFromEtsProjectWorker.CompleteEvent -= OnLoadDaliSensorChannelsFromEtsProjectCompleteEvent;
            _loadDaliSensorChannelsFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliSensorChannelsFromEtsProjectProgressChangedEvent;
            _loadDaliSensorChannelsFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;
            return;
        }

        private void DoLoadDaliSensorChannelsFromEtsProject(EnumDaliSystem _eDaliSystem)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            LoadDaliSensorChannelsFromEtsProjectWorkerArgs args = new LoadDaliSensorChannelsFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);
            // This call returns before loading ends; the results arrive through the completion
            // handler.
            m_loadDaliSensorChannelsFromEtsProjectWorker.DoLoadDaliSensorChannelsFromEtsProjectAsync(args);

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
            return;
        }

        private void OnLoadDaliSensorChannelsFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                m_eDaliSensorManagerState = EnumDaliSensorManagerState.Unknown;
            }
            else if (e.Cancelled)
            {
                m_eDaliSensorManagerState = EnumDaliSensorManagerState.Unknown;
            }
            else
            {
                // This branch runs only when the worker reported neither error nor cancel, and it
                // relies on the result being a LoadDaliSensorChannelsFromEtsProjectWorkerResult.
                LoadDaliSensorChannelsFromEtsProjectWorkerResult result = e.Result as LoadDaliSensorChannelsFromEtsProjectWorkerResult;

                // Fill cache with DALI-2 sensors
                FillDaliSensorsCacheWithDaliSensorChannelsFromListAndRegisterPropertyChangedEventForDaliSensorChannels(result.DaliSensorChannels);

                // Log info message
                string sLog = string.Format("DALI-2 sensor channels loaded [{0}]:", result.DaliSensorChannels.Count);
                LogInfoMsg(sLog);

                // Log debug message
                if (m_log.IsDebugEnabled)
                {
                    LogDebugMsg("DALI-2 sensor channels:");
                    foreach (IDaliSensorChannel daliSensorChannel in GetEnumerableOfDaliSensorChannels())
                    {
                        LogDebugMsg("  No.: {0,2}, Name: {1}, AppSensorType: {2}, AssignmentState: {3}", daliSensorChannel.InstanceNumber, daliSensorChannel.Name, daliSensorChannel.SensorType.ToString(), daliSensorChannel.AssignmentState.ToString());
                    }
                    ShowDebugMsgNewLine();
                }
            }

            // The completion event is fired only after a successful load; on error or cancel the
            // state stays Unknown and listeners get no completion call.
            if (m_eDaliSensorManagerState == EnumDaliSensorManagerState.Loaded)
            {
                FireLoadDaliSensorsFromEtsProjectCompleteEvent(e);
            }
            return;
        }

        private void OnLoadDaliSensorChannelsFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loading;
            FireLoadDaliSensorsFromEtsProjectProgressChangedEvent(e);
            return;
        }

        private void FillDaliSensorsCacheWithDaliSensorChannelsFromListAndRegisterPropertyChangedEventForDaliSensorChannels(List<IDaliSensorChannel> _daliSensorChannels)
        {
            // Handlers are detached from the channels currently cached before the cache is
            // refilled, so channels that drop out of the cache stop raising SensorChannelChanged.
            UnregisterPropertyChangedEventForDaliSensorChannels(m_daliSensorsCache.GetDaliSensorChannels());
            m_daliSensorsCache.FillDaliSensorsCacheWithDaliSensorChannelsFromList(_daliSensorChannels);
            RegisterPropertyChangedEventForDaliSensorChannels(m_daliSensorsCache.GetDaliSensorChannels());
            // The state becomes Loaded only after the cache is refilled and handlers are attached,
            // so completion listeners always see a filled cache.
            m_eDaliSensorManagerState = EnumDaliSensorManagerState.Loaded;
        }

        private void RegisterPropertyChangedEventForDaliSensorChannels(List<IDaliSensorChannel> _daliSensorChannels)
        {
            foreach (IDaliSensorChannel daliSensorChannel in _daliSensorChannels)
            {
                RegisterPropertyChangedEventForDaliSensorChannel(daliSensorChannel);
            }
            return;
        }

        private void RegisterPropertyChangedEventForDaliSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            // Detaching before attaching keeps at most one handler per channel, so registering a
            // channel twice does not save and notify twice per change.
            _daliSensorChannel.PropertyChanged -= OnDaliSensorChannel_PropertyChanged;
            _daliSensorChannel.PropertyChanged += OnDaliSensorChannel_PropertyChanged;
            return;
        }

        private void UnregisterPropertyChangedEventForDaliSensorChannels(List<IDaliSensorChannel> _daliSensorChannels)
        {
            foreach (IDaliSensorChannel daliSensorChannel in _daliSensorChannels)
            {
                UnregisterPropertyChangedEventForDaliSensorChannel(daliSensorChannel);
            }
            return;
        }

        private void UnregisterPropertyChangedEventForDaliSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            _daliSensorChannel.PropertyChanged -= OnDaliSensorChannel_PropertyChanged;
            return;
        }

        private void FireEventSensorChannelChanged(IDaliSensorChannel _daliSensorChannel, PropertyChangedEventArgs _propertyChangedEventArgs = null)
        {
            SensorChannelChangedEventArgs sensorChannelChangedEventArgs = new SensorChannelChangedEventArgs(_daliSensorChannel, _propertyChangedEventArgs);
            SensorChannelChanged?.Invoke(this, sensorChannelChangedEventArgs);
            return;
        }

        private void OnDaliSensorChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IDaliSensorChannel daliSensorChannel = sender as IDaliSensorChannel;

            if (daliSensorChannel == null)
            {
                return;
            }

            // A rename is written to the database at once; every property change, including a
            // rename, is then passed on to SensorChannelChanged listeners after the save.
            if (e.PropertyName == "Name")
            {
                SaveDaliSensorChannel(daliSensorChannel);
            }
            FireEventSensorChannelChanged(daliSensorChannel, e);
            return;
        }
        #endregion
    }
}
