/*
 * Forms the shared base for the device manager of one DALI system. The constructor checks its
 * collaborators, stores them and creates one devices cache bound to the given database manager.
 * The filtering queries walk the cache's live value collection and test each device through the
 * device's own IsMatchDaliDevice, so every given filter must hold. Change and debug events from
 * the cache are raised again with the manager as sender, and derived classes report background ETS
 * loading through the protected Fire methods. Dispose detaches from the cache, disposes it, then
 * disposes the database manager.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Abstract base for one DALI system's device manager. It owns a single devices cache and the
    /// database manager it is given, relays the cache's change and debug events as its own, and
    /// prefixes every log line with the DALI system number.
    /// </summary>
    public abstract class DaliDeviceManager : DisposableBase, IDaliDeviceManager, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Every log helper below writes through this logger after adding the DALI system prefix to
        /// the format string.
        /// </summary>
        protected ILogger m_log;
        protected readonly IProject m_project;
        protected IDevice m_device;
        protected EnumDaliSystem m_eDaliSystem;
        /// <summary>
        /// Owned by this manager from construction on: the same instance is handed to the devices
        /// cache, and Dispose disposes it and sets it to null.
        /// </summary>
        protected IDatabaseManager m_databaseManager;
        protected EnumDaliDeviceManagerState m_eDaliDeviceManagerState;
        /// <summary>
        /// Created once by InitDaliDevicesCache and set to null by Dispose, which is why some
        /// readers below check it for null.
        /// </summary>
        protected IDaliDevicesCache m_daliDevicesCache;
        public IDaliDevicesCache DaliDevicesCache { get { return m_daliDevicesCache; } }
        public EnumDaliDeviceManagerState State { get { return m_eDaliDeviceManagerState; } }
        public EnumDaliSystem DaliSystem { get { return m_eDaliSystem; } }
        #region Events

        /// <summary>
        /// Raised for every change the cache reports, carrying the cache's event arguments
        /// unchanged.
        /// </summary>
        public event System.EventHandler<NotifyCollectionChangedEventArgs> DaliDevicesChanged;
        public event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromEtsProjectCompleteEvent;
        public event System.EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromEtsProjectProgressChangedEvent;
        public event System.EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events

        #region Constructors

        /// <summary>
        /// The enum argument is the only one not checked for null. The cache is built last so that
        /// m_databaseManager is already set when it is passed to the cache.
        /// </summary>
        public DaliDeviceManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem,
            IDatabaseManager _databaseManager)
        {
            // Each check passes the parameter name into the shared message format, so the
            // exception text names the argument that was null.
            if (_log == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_log")); }
            if (_project == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_project")); }
            if (_device == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_device")); }
            if (_databaseManager == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_databaseManager")); }
            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;
            InitDaliDevicesCache(_log);
        }

        /// <summary>
        /// Does nothing when a cache already exists, so calling it again never replaces the cache
        /// or subscribes its handlers a second time.
        /// </summary>
        public void InitDaliDevicesCache(ILogger _log)
        {
            if (m_daliDevicesCache != null) { return; }
            m_daliDevicesCache = new DaliDevicesCache(_log, m_databaseManager);
            RegisterEventHandlerOfDaliDevicesCache(m_daliDevicesCache);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Counts selected devices in any state or commissioning state; the list is filled only
        /// because the filtering method needs one, and it is dropped afterwards.
        /// </summary>
        public int CountSelectedDaliDevices()
        {
            m_log.Debug(CSConstants.sDEBUG_MSG_START,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            List<IDaliBaseDevice> liSelectedDaliBaseDevices = new List<IDaliBaseDevice>();
            int nCount = GetSelectedDaliDevices(ref liSelectedDaliBaseDevices);
            m_log.Debug(CSConstants.sDEBUG_MSG_END,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            return nCount;
        }

        /// <summary>
        /// Returns a new list copied from the cache, so callers can change it without changing the
        /// cache.
        /// </summary>
        public List<IDaliBaseDevice> GetListOfDaliDevices()
        {
            return m_daliDevicesCache.GetListOfDaliBaseDevices();
        }

        /// <summary>
        /// Returns null both when the cache has been released and when no device has the given ID.
        /// </summary>
        public IDaliBaseDevice GetDaliDevice(Guid _gId)
        {
            if (m_daliDevicesCache == null) { return null; }
            return m_daliDevicesCache.GetDaliBaseDevice(_gId);
        }

        /// <summary>
        /// Keeps the order of the given IDs and skips unknown ones without notice; a repeated ID
        /// adds the same device again. Example: IDs [A, X, A] with X unknown give [deviceA,
        /// deviceA].
        /// </summary>
        public List<IDaliBaseDevice> GetDaliDevicesFromIds(List<Guid> _liDeviceIds)
        {
            List<IDaliBaseDevice> liDaliBaseDevices = new List<IDaliBaseDevice>();
            foreach (Guid gId in _liDeviceIds)
            {
                IDaliBaseDevice daliBaseDevice = GetDaliDevice(gId);
                if (daliBaseDevice != null) { liDaliBaseDevices.Add(daliBaseDevice); }
            }
            return liDaliBaseDevices;
        }

        /// <summary>
        /// The cache's collection is a live view of its dictionary, so adding or removing devices
        /// while a caller enumerates it makes the enumeration throw. Without a cache, an empty
        /// collection is returned.
        /// </summary>
        public Dictionary<Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices()
        {
            if (m_daliDevicesCache == null) { return new Dictionary<Guid, IDaliBaseDevice>().Values; }
            return m_daliDevicesCache.GetDaliBaseDevices();
        }

        /// <summary>
        /// Get IDaliBaseDevices from cache of DALI device manager. The found devices are added to list _liDaliBaseDevices and their count is returned.
        /// </summary>
        /// <param name="_liDaliBaseDevices">List, to which the method must add DALI base devices. If it is null or not empty when the method is called, the method will create a new list or empty it.</param>
        /// <param name="_fnIsSelected">Is DALI base device selected? Null excludes selection from the search criteria.</param>
        /// <param name="_enDeviceStates">State of DALI base devices. Null excludes state from the search criteria.</param>
        /// <param name="_enCommissioningState">Commissioning state of DALI base devices. Null excludes it from the search criteria.</param>
        /// <returns>Number of found devices that match search criteria.</returns>
        public int GetDaliDevicesFromCache(ref List<IDaliBaseDevice> _liDaliBaseDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enDeviceStates, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            m_log.Debug(CSConstants.sDEBUG_MSG_START,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            int nCount = 0;
            // The list is reset first, so afterwards it holds exactly the matches and its length
            // equals the returned count.
            CSHelper.CreateOrClearList(ref _liDaliBaseDevices);
            Dictionary<Guid, IDaliBaseDevice>.ValueCollection cDaliDevices = GetDaliBaseDevices();
            foreach (IDaliBaseDevice daliDevice in cDaliDevices)
            {
                // Example: filters (true, null, null) keep every selected device whatever its
                // state; (null, null, null) keep all devices.
                if (IsMatchDaliDevice(daliDevice, _fnIsSelected, _enDeviceStates, _enCommissioningState))
                {
                    _liDaliBaseDevices.Add(daliDevice);
                    nCount++;
                }
            }
            m_log.Debug(CSConstants.sDEBUG_MSG_END,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            return nCount;
        }

        /// <summary>
        /// Same as the overload below with no state filters, so it collects every selected device.
        /// </summary>
        public int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices)
        {
            return GetSelectedDaliDevices(ref _liSelectedDaliDevices, null, null);
        }

        public int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // The selection filter is fixed to true; only the two state filters come from the
            // caller.
            return GetDaliDevicesFromCache(ref _liSelectedDaliDevices, true, _enState, _enCommissioningState);
        }

        /// <summary>
        /// Ignores all filters and only asks whether the cache holds any device at all.
        /// </summary>
        public bool HasDaliDevice()
        {
            return m_daliDevicesCache.HasDaliDevice();
        }

        /// <summary>
        /// Uses the same filters as GetDaliDevicesFromCache but stops at the first match and builds
        /// no list.
        /// </summary>
        public bool HasDaliDevice(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            m_log.Debug(CSConstants.sDEBUG_MSG_START,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            bool fHasDevice = false;
            Dictionary<Guid, IDaliBaseDevice>.ValueCollection cDaliDevices = GetDaliBaseDevices();
            foreach (IDaliBaseDevice daliDevice in cDaliDevices)
            {
                if (IsMatchDaliDevice(daliDevice, _fnIsSelected, _enState, _enCommissioningState))
                {
                    fHasDevice = true;
                    break;
                }
            }
            m_log.Debug(CSConstants.sDEBUG_MSG_END,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            return fHasDevice;
        }

        public bool HasSelectedDaliDevice()
        {
            return HasDaliDevice(true, null, null);
        }

        public bool HasSelectedDaliDeviceWithState(EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            return HasDaliDevice(true, _enState, _enCommissioningState);
        }

        /// <summary>
        /// Refuses a null device with an ArgumentNullException, then leaves the comparison to the
        /// device's own IsMatchDaliDevice, where a null filter places no condition.
        /// </summary>
        public bool IsMatchDaliDevice(IDaliBaseDevice _baseDevice, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            if (_baseDevice == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_baseDevice")); }
            return _baseDevice.IsMatchDaliDevice(_fnIsSelected, _enState, _enCommissioningState);
        }

        protected override void Dispose(bool _fDisposing)
        {
            // A second call returns at once, so the cache and the database manager are disposed
            // only once.
            if (Disposed) { return; }
            if (_fDisposing)
            {
                if (m_daliDevicesCache != null)
                {
                    // Handlers are removed before the cache is disposed, so nothing the cache
                    // raises while shutting down reaches this manager.
                    UnregisterEventHandlerOfDaliDevicesCache(m_daliDevicesCache);
                    m_daliDevicesCache.Dispose();
                    m_daliDevicesCache = null;
                }
                if (m_databaseManager != null)
                {
                    // Disposed after the cache that was built with it, so the cache never outlives
                    // its database manager here.
                    m_databaseManager.Dispose();
                    m_databaseManager = null;
                }
            }
            base.Dispose(_fDisposing);
        }

        #region Manage DALI devices cache

        /// <summary>
        /// If event handler has been registered already, than it will be unregistered and after this registered again.
        /// </summary>
        private void RegisterEventHandlerOfDaliDevicesCache(IDaliDevicesCache _daliDevicesCache)
        {
            // Removing a handler that was never added does nothing, so this removal makes repeated
            // registration leave exactly one subscription of each handler.
            UnregisterEventHandlerOfDaliDevicesCache(_daliDevicesCache);
            _daliDevicesCache.DevicesCacheChanged += OnDaliDevicesCache_DevicesCacheChanged;
            _daliDevicesCache.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfDaliDevicesCache(IDaliDevicesCache _daliDevicesCache)
        {
            _daliDevicesCache.DevicesCacheChanged -= OnDaliDevicesCache_DevicesCacheChanged;
            _daliDevicesCache.DebugMessageEvent -= OnDebugMessageEvent;
        }
        #endregion Manage DALI devices cache

        /// <summary>
        /// Notices about background loading of DALI devices has been completed or has been cancelled.
        /// </summary>
        protected void FireLoadDaliDevicesFromEtsProjectCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            // The manager is the sender, so subscribers do not see which worker produced the
            // result.
            LoadDaliDevicesFromEtsProjectCompleteEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Notice status of loading state of DALI devices in the background.
        /// </summary>
        protected void FireLoadDaliDevicesFromEtsProjectProgressChangedEvent(ProgressChangedEventArgs e)
        {
            LoadDaliDevicesFromEtsProjectProgressChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Event fires, collection of DALI base devices has been changed (DaliDevicesCache_DevicesCacheChanged).
        /// </summary>
        protected void FireDaliDevicesChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DaliDevicesChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Passes the cache's arguments on unchanged, so the change actions and items seen outside
        /// are those of the cache.
        /// </summary>
        private void OnDaliDevicesCache_DevicesCacheChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FireDaliDevicesChangedEvent(e);
        }

        /// <summary>
        /// Example: a system whose enum value is 2 gives the prefix "DALI system 2&gt; ".
        /// </summary>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            // The prefix goes in front of the format string rather than into the arguments, and it
            // holds no braces, so the placeholders in _sFormat keep their indexes.
            return GetDaliSystemPrefix(this.DaliSystem) + _sFormat;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Public so that it can be attached to any debug source; it raises the event again with
        /// this manager as sender.
        /// </summary>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // The prefixed format is built once and used for both the log entry and ShowDebugMsg,
            // so both carry the same text.
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Debug(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        protected void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Error(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        protected void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Info(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        protected void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            string sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Warning(sFormat, _obj);
            ShowDebugMsg(sFormat, _obj);
        }

        protected void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        /// <summary>
        /// Passes an empty format with no arguments, which stands for a blank line.
        /// </summary>
        protected void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }
        #endregion Methods
    }
}
