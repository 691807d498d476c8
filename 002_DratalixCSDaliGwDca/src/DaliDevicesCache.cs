/*
 * Stores the DALI devices of one manager in a dictionary with the device ID as key, and serves
 * lookups by ID as well as copies filtered to real or virtual devices. Type filtering uses
 * as-casts, so a device counts as real or virtual by the interfaces it implements. The Fill
 * methods first clear the cache, which raises Reset, and then add the whole list. Adding goes
 * through a private method that can hold back the per-device event. The database manager is only
 * stored and exposed through DBManager.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Dictionary keyed by device ID, so each ID is present at most once. Every change raises
    /// DevicesCacheChanged with NotifyCollectionChangedEventArgs. Bulk loads raise one Add event
    /// for the whole list, not one per device.
    /// </summary>
    public class DaliDevicesCache : DisposableBase, IDaliDevicesCache, ICanFireDevicesCacheChanged, ICanFireDebugMsgEvent
    {
        #region Properties
        private ILogger m_log;

        private IDatabaseManager m_databaseManager;

        private Dictionary<Guid, IDaliBaseDevice> m_dicDaliDevicesCache;
        /// <summary>
        /// Hands out the dictionary itself, so changes made through this property raise no
        /// DevicesCacheChanged event.
        /// </summary>
        public Dictionary<Guid, IDaliBaseDevice> DaliDevices { get { return m_dicDaliDevicesCache; } }
        public IDatabaseManager DBManager { get { return m_databaseManager; } }
        #endregion Properties

        #region Events
        public event System.EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
        public event System.EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events

        #region Constructors

        public DaliDevicesCache(ILogger _log, IDatabaseManager _databaseManager)
        {
            m_log = _log;
            m_databaseManager = _databaseManager;
            m_dicDaliDevicesCache = new Dictionary<Guid, IDaliBaseDevice>();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Raises Reset even when the cache was already empty; a Reset carries no items, so
        /// subscribers must read the cache again.
        /// </summary>
        public void Clear()
        {
            m_dicDaliDevicesCache.Clear();
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            FireDevicesCacheChangedEvent(e);
        }

        /// <summary>
        /// The key is taken from the device's own ID. A device whose ID is already cached makes
        /// Dictionary.Add throw an ArgumentException, and no event is raised.
        /// </summary>
        public void AddDaliDevice(IDaliBaseDevice _baseDevice)
        {
            if (_baseDevice == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_baseDevice"));
            }
            AddDaliDevice(_baseDevice.ID, _baseDevice);
        }

        /// <summary>
        /// Works by ID, so any object with the same ID as a cached device removes it; returns false
        /// and raises no event when the ID is absent.
        /// </summary>
        public bool RemoveDaliDevice(IDaliBaseDevice _baseDevice)
        {
            if (_baseDevice == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_baseDevice"));
            }
            return RemoveDaliDevice(_baseDevice.ID);
        }

        public IDaliBaseDevice GetDaliBaseDevice(Guid _gId)
        {
            IDaliBaseDevice baseDevice = null;
            Boolean fError = false;
            try
            {
                // TryGetValue sets the out value to null when the ID is absent; the flag is set in
                // that case too, and the result is forced to null.
                fError = !m_dicDaliDevicesCache.TryGetValue(_gId, out baseDevice);
            }
            catch (Exception)
            {
                fError = true;
            }
            if (fError) { baseDevice = null; }
            return baseDevice;
        }

        /// <summary>
        /// Returns null when the ID is absent or when the cached device does not implement
        /// IDaliRealDevice.
        /// </summary>
        public IDaliRealDevice GetDaliRealDevice(Guid _gId)
        {
            return GetDaliBaseDevice(_gId) as IDaliRealDevice;
        }

        public IDaliVirtualDevice GetDaliVirtualDevice(Guid _gId)
        {
            return GetDaliBaseDevice(_gId) as IDaliVirtualDevice;
        }

        public Dictionary<Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices()
        {
            return m_dicDaliDevicesCache.Values;
        }

        /// <summary>
        /// The copy can be iterated or changed while the cache itself changes.
        /// </summary>
        public List<IDaliBaseDevice> GetListOfDaliBaseDevices()
        {
            return new List<IDaliBaseDevice>(m_dicDaliDevicesCache.Values);
        }

        public List<IDaliRealDevice> GetDaliRealDevices()
        {
            List<IDaliRealDevice> liDaliDevices = new List<IDaliRealDevice>();
            // A device implementing both IDaliRealDevice and IDaliVirtualDevice appears both here
            // and in GetDaliVirtualDevices.
            foreach (IDaliBaseDevice baseDevice in m_dicDaliDevicesCache.Values)
            {
                IDaliRealDevice daliDevice = baseDevice as IDaliRealDevice;
                if (daliDevice != null)
                {
                    liDaliDevices.Add(daliDevice);
                }
            }
            return liDaliDevices;
        }

        public List<IDaliVirtualDevice> GetDaliVirtualDevices()
        {
            List<IDaliVirtualDevice> liDaliDevices = new List<IDaliVirtualDevice>();
            foreach (IDaliBaseDevice baseDevice in m_dicDaliDevicesCache.Values)
            {
                IDaliVirtualDevice daliDevice = baseDevice as IDaliVirtualDevice;
                if (daliDevice != null)
                {
                    liDaliDevices.Add(daliDevice);
                }
            }
            return liDaliDevices;
        }

        public bool HasDaliDevice()
        {
            return m_dicDaliDevicesCache.Count > 0;
        }

        /// <summary>
        /// Raises a single Add event carrying the whole list, and does so even for an empty list.
        /// If a device ID is already cached, Add throws partway through: the devices added before
        /// it stay in the cache and no event is raised.
        /// </summary>
        public void AddDaliDevicesFromListToCache(List<IDaliRealDevice> _liDaliRealDevices)
        {
            const Boolean fFireEvent = false;
            foreach (IDaliRealDevice realDaliDevice in _liDaliRealDevices)
            {
                AddDaliDevice(realDaliDevice.ID, realDaliDevice, fFireEvent);
            }
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliRealDevices);
            FireDevicesCacheChangedEvent(e);
        }

        /// <summary>
        /// The overload is picked by the list's declared element type. Each Fill raises two events:
        /// Reset from Clear, then one Add for the whole list.
        /// </summary>
        public void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliBaseDevice> _liDaliBaseDevices)
        {
            Clear();
            AddDaliBaseDevicesFromListToCache(_liDaliBaseDevices);
        }

        public void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliRealDevice> _liDaliRealDevices)
        {
            Clear();
            AddDaliDevicesFromListToCache(_liDaliRealDevices);
        }

        public void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliVirtualDevice> _liDaliVirtualDevices)
        {
            Clear();
            AddDaliVirtualDevicesFromListToCache(_liDaliVirtualDevices);
        }

        /// <summary>
        /// Add DALI device to local cache. Optionally fire change event of device collection after it.
        /// </summary>
        private void AddDaliDevice(Guid _gId, IDaliBaseDevice _baseDevice, Boolean _fFireEvent = true)
        {
            // The device is stored before any event is raised, so handlers already find it in the
            // cache.
            m_dicDaliDevicesCache.Add(_gId, _baseDevice);
            if (_fFireEvent)
            {
                NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    _baseDevice);
                FireDevicesCacheChangedEvent(e);
            }
        }

        private void AddDaliVirtualDevicesFromListToCache(List<IDaliVirtualDevice> _liDaliVirtualDevices)
        {
            const Boolean fFireEvent = false;
            foreach (IDaliVirtualDevice virtualDevice in _liDaliVirtualDevices)
            {
                AddDaliDevice(virtualDevice.ID, virtualDevice, fFireEvent);
            }
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliVirtualDevices);
            FireDevicesCacheChangedEvent(e);
        }

        private void AddDaliBaseDevicesFromListToCache(List<IDaliBaseDevice> _liDaliBaseDevices)
        {
            const Boolean fFireEvent = false;
            foreach (IDaliBaseDevice baseDevice in _liDaliBaseDevices)
            {
                AddDaliDevice(baseDevice.ID, baseDevice, fFireEvent);
            }
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliBaseDevices);
            FireDevicesCacheChangedEvent(e);
        }

        /// <summary>
        /// Remove DALI device from local cache.
        /// </summary>
        /// <returns>DALI device has been removed -> true, otherwise false.</returns>
        private bool RemoveDaliDevice(Guid _gId)
        {
            // The stored instance is fetched first so that the Remove event reports the cached
            // object rather than the caller's argument. Example: removing a different object with
            // ID A reports the instance that was cached under A.
            bool fRemovalSuccess = false;
            IDaliBaseDevice innerBaseDevice = GetDaliBaseDevice(_gId);
            if (innerBaseDevice != null)
            {
                fRemovalSuccess = m_dicDaliDevicesCache.Remove(_gId);
            }
            if (fRemovalSuccess)
            {
                NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove,
                innerBaseDevice);
                FireDevicesCacheChangedEvent(e);
            }
            return fRemovalSuccess;
        }

        /// <summary>
        /// Handlers run synchronously on the thread that changed the cache; with no subscriber
        /// nothing happens.
        /// </summary>
        protected void FireDevicesCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DevicesCacheChanged?.Invoke(this, e);
        }

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Raises a debug message again with this cache as sender, which the device manager then
        /// relays outward.
        /// </summary>
        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }
        #endregion Methods

    }
}
