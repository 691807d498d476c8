using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;
using System.Security;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Dictionary keyed by sensor ID, so each ID is present at most once. Every change raises
    /// SensorsCacheChanged with NotifyCollectionChangedEventArgs. Bulk loads raise one Add event
    /// for the whole list, not one per sensor.
    /// </summary>
    public class DaliSensorsCache : DisposableBase, IDaliSensorsCache, ICanFireSensorsCacheChanged, ICanFireDebugMsgEvent
    {
        #region Properties
        private const string sFORMAT_ENUM_VALUES = "{0} ({1})";

        private ILogger m_log;

        private IDatabaseManager m_databaseManager;

        private Dictionary<Guid, IDaliBaseSensor> m_dicDaliSensorsCache;
        public Dictionary<Guid, IDaliBaseSensor> DaliSensors { get { return m_dicDaliSensorsCache; } }
        public IDatabaseManager DBManager { get { return m_databaseManager; } }
        #endregion Properties

        #region Events
        public event System.EventHandler<NotifyCollectionChangedEventArgs> SensorsCacheChanged;
        public event System.EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events

        #region Constructors

        public DaliSensorsCache(ILogger _log, IDatabaseManager _databaseManager)
        {
            m_log = _log;
            m_databaseManager = _databaseManager;
            m_dicDaliSensorsCache = new Dictionary<Guid, IDaliBaseSensor>() ;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Raises Reset even when the cache was already empty.
        /// </summary>
        public void Clear()
        {
            m_dicDaliSensorsCache.Clear();
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            FireSensorsCacheChangedEvent(e);
        }

        public void AddDaliSensor(IDaliBaseSensor _baseSensor)
        {
            if (_baseSensor == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_baseSensor"));
            }
            // The sensor's own ID is the key. Adding a second sensor with an ID already present
            // throws ArgumentException from Dictionary.Add, and no event is raised.
            AddDaliSensor(_baseSensor.ID, _baseSensor);
        }

        public bool RemoveDaliSensor(IDaliBaseSensor _baseSensor)
        {
            if (_baseSensor == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_baseSensor"));
            }
            // Returns false if no sensor with this ID is cached. Matching is by ID only, so a
            // different object with the same ID removes the cached one.
            return RemoveDaliSensor(_baseSensor.ID);
        }

        public IDaliBaseSensor GetDaliBaseSensor(Guid _gId)
        {
            IDaliBaseSensor baseSensor = null;
            Boolean fError = false;
            try
            {
                // TryGetValue does not throw for an unknown key. Any exception here is turned into
                // a null result.
                fError = !m_dicDaliSensorsCache.TryGetValue(_gId, out baseSensor);
            }
            catch (Exception)
            {
                fError = true;
            }
            if (fError) { baseSensor = null; }
            return baseSensor;
        }

        public IDaliRealSensor GetDaliRealSensor(Guid _gId)
        {
            // Returns null both when the ID is missing and when the cached entry is not a real
            // sensor.
            return GetDaliBaseSensor(_gId) as IDaliRealSensor;
        }

        public IDaliSensorChannel GetDaliSensorChannel(Guid _gId)
        {
            return GetDaliBaseSensor(_gId) as IDaliSensorChannel;
        }

        public Dictionary<Guid, IDaliBaseSensor>.ValueCollection GetDaliBaseSensors()
        {
            return m_dicDaliSensorsCache.Values;
        }

        public List<IDaliBaseSensor> GetListOfDaliBaseSensors()
        {
            // A copy, so later cache changes do not affect the returned list.
            return new List<IDaliBaseSensor>(m_dicDaliSensorsCache.Values);
        }

        public List<IDaliRealSensor> GetDaliRealSensors()
        {
            List<IDaliRealSensor> liDaliSensors = new List<IDaliRealSensor>();
            // Each value is tested with 'as', so entries that are not IDaliRealSensor (and null
            // entries) are skipped.
            foreach (IDaliBaseSensor baseSensor in m_dicDaliSensorsCache.Values)
            {
                IDaliRealSensor daliSensor = baseSensor as IDaliRealSensor;
                if (daliSensor != null)
                {
                    liDaliSensors.Add(daliSensor);
                }
            }
            return liDaliSensors;
        }

        public List<IDaliSensorChannel> GetDaliSensorChannels()
        {
            List<IDaliSensorChannel> liDaliSensors = new List<IDaliSensorChannel>();
            // Same cast rule as GetDaliRealSensors, here for IDaliSensorChannel.
            foreach (IDaliBaseSensor baseSensor in m_dicDaliSensorsCache.Values)
            {
                IDaliSensorChannel daliSensor = baseSensor as IDaliSensorChannel;
                if (daliSensor != null)
                {
                    liDaliSensors.Add(daliSensor);
                }
            }
            return liDaliSensors;
        }

        public bool HasDaliSensor()
        {
            return m_dicDaliSensorsCache.Count > 0;
        }

        public void AddDaliRealSensorsFromListToCache(List<IDaliRealSensor> _liDaliRealSensors)
        {
            // Per-item events are suppressed so listeners get one Add event carrying the whole
            // list. If an ID is duplicated, the throw leaves earlier items in the cache and no Add
            // event is raised.
            const Boolean fFireEvent = false;
            foreach (IDaliRealSensor realDaliSensor in _liDaliRealSensors)
            {
                AddDaliSensor(realDaliSensor.ID, realDaliSensor, fFireEvent);
            }
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliRealSensors);
            FireSensorsCacheChangedEvent(e);
        }

        public void FillDaliSensorsCacheWithDaliSensorsFromList(List<IDaliBaseSensor> _liDaliBaseSensors)
        {
            // Clear raises Reset before the Add event, so listeners see the old contents dropped
            // before the new ones arrive.
            Clear();
            AddDaliBaseSensorsFromListToCache(_liDaliBaseSensors);
        }

        public void FillDaliSensorsCacheWithDaliSensorsFromList(List<IDaliRealSensor> _liDaliRealSensors)
        {
            Clear();
            AddDaliRealSensorsFromListToCache(_liDaliRealSensors);
        }

        public void FillDaliSensorsCacheWithDaliSensorChannelsFromList(List<IDaliSensorChannel> _liDaliSensorChannels)
        {
            Clear();
            AddDaliSensorChannelsFromListToCache(_liDaliSensorChannels);
        }

        /// <summary>
        /// Add DALI sensor to local cache. Optionally fire change event of sensor collection after it.
        /// </summary>
        /// <param name="_baseSensor">DALI sensor to be added to cache.</param>
        /// <param name="_fFireEvent">Fire a change event of DALI sensor collection after operation.</param> 
        private void AddDaliSensor(Guid _gId, IDaliBaseSensor _baseSensor, Boolean _fFireEvent = true)
        {
            // The Add event is raised only after the dictionary has changed, so a handler that
            // reads the cache sees the new sensor.
            m_dicDaliSensorsCache.Add(_gId, _baseSensor);
            if (_fFireEvent)
            {
                NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    _baseSensor);
                FireSensorsCacheChangedEvent(e);
            }
        }

        private void AddDaliSensorChannelsFromListToCache(List<IDaliSensorChannel> _liDaliSensorChannels)
        {
            const Boolean fFireEvent = false;
            foreach (IDaliSensorChannel sensorChannel in _liDaliSensorChannels)
            {
                AddDaliSensor(sensorChannel.ID, sensorChannel, fFireEvent);
            }
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliSensorChannels);
            FireSensorsCacheChangedEvent(e);
        }

        private void AddDaliBaseSensorsFromListToCache(List<IDaliBaseSensor> _liDaliBaseSensors)
        {
            const Boolean fFireEvent = false;
            foreach (IDaliBaseSensor baseSensor in _liDaliBaseSensors)
            {
                AddDaliSensor(baseSensor.ID, baseSensor, fFireEvent);
            }
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliBaseSensors);
            FireSensorsCacheChangedEvent(e);
        }

        /// <summary>
        /// Remove DALI sensor from local cache.
        /// </summary>
        /// <returns>DALI sensor has been removed -> true, otherwise false.</returns>
        private bool RemoveDaliSensor(Guid _gId)
        {
            bool fRemovalSuccess = false;
            // The cached instance is looked up first so the Remove event reports the object that
            // was stored, not the caller's object.
            IDaliBaseSensor innerBaseSensor = GetDaliBaseSensor(_gId);
            if (innerBaseSensor != null)
            {
                fRemovalSuccess = m_dicDaliSensorsCache.Remove(_gId);
            }
            if (fRemovalSuccess)
            {
                NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove,
                innerBaseSensor);
                FireSensorsCacheChangedEvent(e);
            }
            return fRemovalSuccess;
        }

        protected void FireSensorsCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            SensorsCacheChanged?.Invoke(this, e);
        }

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgDaliSensorsCacheState(string _sFormat, EnumDaliSensorManagerState _eDaliSensorsCacheState)
        {
            ShowDebugMsg(_sFormat, GetDaliSensorsCacheStateString(_eDaliSensorsCacheState));
        }
        private static string GetDaliSensorsCacheStateString(EnumDaliSensorManagerState _eDaliSensorsCacheState)
        {
            return string.Format(sFORMAT_ENUM_VALUES, _eDaliSensorsCacheState.ToString(), (int)_eDaliSensorsCacheState);
        }
        #endregion Methods

    }
}
