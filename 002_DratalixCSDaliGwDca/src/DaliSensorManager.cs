using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Abstract base for one DALI system's sensor manager. It owns a single sensors cache and the
    /// database manager it is given, relays the cache's change and debug events as its own, and
    /// prefixes every log line with the DALI system number.
    /// </summary>
    public abstract class DaliSensorManager : DisposableBase, IDaliSensorManager, ICanFireDebugMsgEvent
    {
        protected ILogger m_log;
        protected readonly IProject m_project;
        protected IDevice m_device;
        protected EnumDaliSystem m_eDaliSystem;
        protected IDatabaseManager m_databaseManager;
        protected EnumDaliSensorManagerState m_eDaliSensorManagerState;
        protected IDaliSensorsCache m_daliSensorsCache;
        public IDaliSensorsCache DaliSensorsCache { get { return m_daliSensorsCache; } }
        public EnumDaliSensorManagerState State { get { return m_eDaliSensorManagerState; } }
        public EnumDaliSystem DaliSystem { get { return m_eDaliSystem; } }
        #region Events

        public event System.EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> DaliSensorsChanged;
        public event System.EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs> LoadDaliSensorsFromEtsProjectCompleteEvent;
        public event System.EventHandler<System.ComponentModel.ProgressChangedEventArgs> LoadDaliSensorsFromEtsProjectProgressChangedEvent;
        public event System.EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events

        #region Constructors

        /// <summary>
        /// All arguments except the enum must be non-null, otherwise ArgumentNullException is
        /// thrown before any field is set. The database manager passed in becomes owned by this
        /// instance and is disposed with it.
        /// </summary>
        public DaliSensorManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, 
            IDatabaseManager _databaseManager)
        {
            if (_log == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_log")); }
            if (_project == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_project")); }
            if (_device == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_device")); }
            if (_databaseManager == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_databaseManager")); }
            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;
            // The cache is created last because it needs m_databaseManager already assigned.
            InitDaliSensorsCache(_log);
        }

        /// <summary>
        /// Idempotent: once a cache exists, later calls do nothing and the _log argument is
        /// ignored, so handlers are never attached twice.
        /// </summary>
        public void InitDaliSensorsCache(ILogger _log)
        {
            if (m_daliSensorsCache != null) { return; }
            m_daliSensorsCache = new DaliSensorsCache(_log, m_databaseManager);
            RegisterEventHandlerOfDaliSensorsCache(m_daliSensorsCache);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Counts only sensors whose selection flag is true, in any assignment state. The temporary
        /// list is built just to obtain the count.
        /// </summary>
        public int CountSelectedDaliBaseSensors()
        {
            m_log.Debug(CSConstants.sDEBUG_MSG_START,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            List<IDaliBaseSensor> liSelectedDaliBaseSensors = new List<IDaliBaseSensor>();
            int nCount = GetSelectedDaliBaseSensors(ref liSelectedDaliBaseSensors);
            m_log.Debug(CSConstants.sDEBUG_MSG_END,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            return nCount;
        }

        public List<IDaliBaseSensor> GetListOfDaliBaseSensors()
        {
            // Unlike the other lookups this has no null check on the cache, so after Dispose it
            // throws NullReferenceException. The result is a new list, so callers may change it
            // without touching the cache.
            return m_daliSensorsCache.GetListOfDaliBaseSensors();
        }

        public IDaliBaseSensor GetDaliBaseSensor(Guid _gId)
        {
            // Returns null both after Dispose and when the id is unknown; callers cannot tell
            // these apart.
            if (m_daliSensorsCache == null) { return null; }
            return m_daliSensorsCache.GetDaliBaseSensor(_gId);
        }

        /// <summary>
        /// Unknown ids are skipped silently, so the result can be shorter than the input. Duplicate
        /// ids yield the same sensor more than once. A null list throws.
        /// </summary>
        public List<IDaliBaseSensor> GetDaliBaseSensorsFromIds(List<Guid> _liDaliBaseSensorIds)
        {
            List<IDaliBaseSensor> liDaliBaseSensors = new List<IDaliBaseSensor>();
            foreach (Guid gId in _liDaliBaseSensorIds)
            {
                IDaliBaseSensor daliBaseSensor = GetDaliBaseSensor(gId);
                if (daliBaseSensor != null) { liDaliBaseSensors.Add(daliBaseSensor); }
            }
            return liDaliBaseSensors;
        }

        /// <summary>
        /// Keeps input order and duplicates; a null element throws NullReferenceException when its
        /// ID is read.
        /// </summary>
        public List<Guid> GetDaliBaseSensorIdsFromSensors(List<IDaliBaseSensor> _liDaliBaseSensors)
        {
            List<Guid> liDaliBaseSensorIds = new List<Guid>();
            foreach (IDaliBaseSensor daliBaseSensor in _liDaliBaseSensors)
            {
                {
                    liDaliBaseSensorIds.Add(daliBaseSensor.ID);
                }
            }
            return liDaliBaseSensorIds;
        }

        /// <summary>
        /// A list of IDaliBaseSensor can be retrieved from that dictionary.
        /// </summary>
        public Dictionary<Guid, IDaliBaseSensor>.ValueCollection GetDaliBaseSensors()
        {
            // After Dispose an empty collection is returned instead of null, so foreach loops in
            // callers keep working.
            if (m_daliSensorsCache == null) { return new Dictionary<Guid, IDaliBaseSensor>().Values; }
            // This is a live view of the cache dictionary: adding or removing sensors while a
            // caller enumerates it makes the enumeration throw InvalidOperationException.
            return m_daliSensorsCache.GetDaliBaseSensors();
        }

        /// <summary>
        /// Get IDaliBaseSensors from cache of DALI sensor manager. The found sensors are added to list _liDaliBaseSensors and their count is returned.
        /// </summary>
        /// <param name="_liDaliBaseSensors">List, to which the method must add DALI base sensor. If it is null or not empty when the method is called, the method will create a new list or empty it.</param>
        /// <param name="_fnIsSelected">Is DALI base sensors selected? If you want to exclude selection attribute from the search criteria, then you can set parameter to null.</param>
        /// <param name="_enState">State of DALI base sensors. If you want to exclude state from the search criteria, then you can set parameter to null.</param>
        /// <returns>Number of found sensors that match search criteria.</returns>
        public int GetDaliBaseSensorsFromCache(ref List<IDaliBaseSensor> _liDaliBaseSensors, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
        {
            m_log.Debug(CSConstants.sDEBUG_MSG_START,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            int nCount = 0;
            // The caller's list is always emptied or replaced first, so the result never keeps
            // entries from an earlier call.
            CSHelper.CreateOrClearList(ref _liDaliBaseSensors);
            Dictionary<Guid, IDaliBaseSensor>.ValueCollection cDaliSensors = GetDaliBaseSensors();
            // A null entry in the cache would make IsMatchDaliBaseSensor throw and stop the whole
            // search.
            foreach (IDaliBaseSensor daliSensor in cDaliSensors)
            {
                if (IsMatchDaliBaseSensor(daliSensor, _fnIsSelected, _enState))
                {
                    _liDaliBaseSensors.Add(daliSensor);
                    nCount++;
                }
            }
            m_log.Debug(CSConstants.sDEBUG_MSG_END,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            return nCount;
        }

        /// <summary>
        /// Passing null for the state means the assignment state is not checked, only selection.
        /// </summary>
        public int GetSelectedDaliBaseSensors(ref List<IDaliBaseSensor> _liSelectedDaliBaseSensors)
        {
            return GetSelectedDaliBaseSensors(ref _liSelectedDaliBaseSensors, null);
        }

        public int GetSelectedDaliBaseSensors(ref List<IDaliBaseSensor> _liSelectedDaliBaseSensors, EnumDaliSensorAssignmentState? _enState)
        {
            return GetDaliBaseSensorsFromCache(ref _liSelectedDaliBaseSensors, true, _enState);
        }

        public bool HasDaliBaseSensor()
        {
            return m_daliSensorsCache.HasDaliSensor();
        }

        /// <summary>
        /// Stops at the first match, so at most one sensor is tested beyond the last miss. An empty
        /// cache gives false.
        /// </summary>
        public bool HasDaliBaseSensor(bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
        {
            m_log.Debug(CSConstants.sDEBUG_MSG_START,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            bool fHasSensor = false;
            Dictionary<Guid, IDaliBaseSensor>.ValueCollection cDaliSensors = GetDaliBaseSensors();
            foreach (IDaliBaseSensor daliSensor in cDaliSensors)
            {
                if (IsMatchDaliBaseSensor(daliSensor, _fnIsSelected, _enState))
                {
                    fHasSensor = true;
                    break;
                }
            }
            m_log.Debug(CSConstants.sDEBUG_MSG_END,
                this.GetType().Name, new StackFrame().GetMethod().Name);
            return fHasSensor;
        }

        /// <summary>
        /// Tests the given list instead of the cache. A null or empty list gives false rather than
        /// throwing.
        /// </summary>
        public bool HasDaliBaseSensor(List<IDaliBaseSensor> _liDaliBaseSensors, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
        {
            bool fHasSensor = false;
            if (_liDaliBaseSensors != null)
            {
                foreach (IDaliBaseSensor daliBaseSensor in _liDaliBaseSensors)
                {
                    if (IsMatchDaliBaseSensor(daliBaseSensor, _fnIsSelected, _enState))
                    {
                        fHasSensor = true;
                        break;
                    }
                }
            }
            return fHasSensor;
        }

        public bool HasSelectedDaliBaseSensor()
        {
            return HasDaliBaseSensor(true, null);
        }

        public bool HasSelectedDaliBaseSensorWithState(EnumDaliSensorAssignmentState? _enState)
        {
            return HasDaliBaseSensor(true, _enState);
        }

        /// <summary>
        /// A null value for either criterion leaves that criterion out of the match, as described
        /// on GetDaliBaseSensorsFromCache.
        /// </summary>
        public bool IsMatchDaliBaseSensor(IDaliBaseSensor _baseSensor, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
        {
            if (_baseSensor == null) { throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_baseSensor")); }
            return _baseSensor.IsMatch(_fnIsSelected, _enState);
        }

        /// <summary>
        /// Handlers are removed before the cache is disposed so the cache cannot call back into
        /// this manager during or after disposal. Fields are set to null, which the null checks in
        /// the lookup methods rely on.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed) { return; }
            if (_fDisposing)
            {
                if (m_daliSensorsCache != null)
                {
                    UnregisterEventHandlerOfDaliSensorsCache(m_daliSensorsCache);
                    m_daliSensorsCache.Dispose();
                    m_daliSensorsCache = null;
                }
                if (m_databaseManager != null)
                {
                    m_databaseManager.Dispose();
                    m_databaseManager = null;
                }
            }
            base.Dispose(_fDisposing);
        }

        #region Manage DALI sensors cache

        /// <summary>
        /// If event handler has been registered already, than it will be unregistered and after this registered again.
        /// </summary>
        private void RegisterEventHandlerOfDaliSensorsCache(IDaliSensorsCache _daliSensorsCache)
        {
            // Removing first makes registration idempotent: unsubscribing a handler that is not
            // attached is a no-op in .NET, and calling this twice still leaves exactly one
            // subscription.
            UnregisterEventHandlerOfDaliSensorsCache(_daliSensorsCache);
            _daliSensorsCache.SensorsCacheChanged += OnDaliSensorsCache_SensorsCacheChanged;
            _daliSensorsCache.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfDaliSensorsCache(IDaliSensorsCache _daliSensorsCache)
        {
            _daliSensorsCache.SensorsCacheChanged -= OnDaliSensorsCache_SensorsCacheChanged;
            _daliSensorsCache.DebugMessageEvent -= OnDebugMessageEvent;
        }
        #endregion Manage DALI sensors cache

        /// <summary>
        /// Notices about background loading of DALI sensors has been completed or has been cancelled.
        /// </summary>
        protected void FireLoadDaliSensorsFromEtsProjectCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            LoadDaliSensorsFromEtsProjectCompleteEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Notice status of loading state of DALI sensors in the background.
        /// </summary>
        protected void FireLoadDaliSensorsFromEtsProjectProgressChangedEvent(ProgressChangedEventArgs e)
        {
            LoadDaliSensorsFromEtsProjectProgressChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Event fires, collection of DALI base sensors has been changed (DaliSensorsCache_SensorsCacheChanged).
        /// </summary>
        protected void FireDaliSensorsChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DaliSensorsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Inform users, that dictionary of DALI base sensors has been changed.
        /// </summary>
        private void OnDaliSensorsCache_SensorsCacheChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FireDaliSensorsChangedEvent(e);
        }

        /// <summary>
        /// The numeric enum value is used, e.g. system value 2 gives "DALI system 2&gt; ".
        /// </summary>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            return GetDaliSystemPrefix(this.DaliSystem) + _sFormat;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        /// <summary>
        /// The prefix is added to the format string itself, so a prefix containing braces would
        /// break string.Format. With the current text it holds only a number.
        /// </summary>
        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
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

        /// <summary>
        /// The body is empty, so messages only reach m_log.
        /// </summary>
        protected void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        protected void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }
        #endregion Methods
    }
}
