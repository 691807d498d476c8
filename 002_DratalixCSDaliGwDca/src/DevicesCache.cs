/*
 * Keeps project devices in a dictionary keyed by each device's Device.Id. AddDevice and Clear are
 * the only methods that raise DevicesCacheChanged: Add for a new id, Replace for a known id, Reset
 * for Clear. State is a plain field that callers set themselves; setting it raises no event, and
 * Clear puts it back to Unknown. Devices hands out the live dictionary, so edits made directly on
 * it raise no event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Dratalix.CS.Base.Pattern;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Holds the loaded project devices by ETS id and reports every change of its content.
    /// </summary>
    public class DevicesCache : DisposableBase, IDevicesCache
    {
        private readonly Dictionary<string, ICSDevice> m_dicDevices = new Dictionary<string, ICSDevice>();

        private EnumDevicesCacheState m_eState = EnumDevicesCacheState.Unknown;

        public event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;

        public Dictionary<string, ICSDevice> Devices
        { get { return m_dicDevices; } }

        public EnumDevicesCacheState State
        {
            get { return m_eState; }
            set { m_eState = value; }
        }

        /// <summary>
        /// A second call returns at once. The entries are cleared only on the Dispose path, not
        /// from a finalizer, and no Reset event is raised here.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed) { return; }

            if (_fDisposing)
            {
                m_dicDevices.Clear();
            }
            base.Dispose(_fDisposing);
        }

        public void Clear()
        {
            m_dicDevices.Clear();
            m_eState = EnumDevicesCacheState.Unknown;

            FireEventDevicesCacheChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// A device whose id is already cached takes the old entry's place, and the Replace event
        /// carries the new item first and the old one second. The count is unchanged in that case.
        /// </summary>
        public void AddDevice(ICSDevice _csDevice)
        {
            if (_csDevice == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_csDevice")); }

            ICSDevice csDeviceOld;
            string sId = _csDevice.Device.Id;

            if (m_dicDevices.TryGetValue(sId, out csDeviceOld))
            {
                m_dicDevices[sId] = _csDevice;
                FireEventDevicesCacheChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, _csDevice, csDeviceOld));
            }
            else
            {
                m_dicDevices.Add(sId, _csDevice);
                FireEventDevicesCacheChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _csDevice));
            }
        }

        /// <summary>
        /// A null id returns null instead of reaching the dictionary, which would throw on a null
        /// key. An unknown id also returns null.
        /// </summary>
        public ICSDevice GetDevice(string _sId)
        {
            ICSDevice csDevice = null;

            if (_sId != null)
            {
                m_dicDevices.TryGetValue(_sId, out csDevice);
            }

            return csDevice;
        }

        public bool HasDevice()
        {
            return m_dicDevices.Count > 0;
        }

        /// <summary>
        /// Protected so derived caches can raise the same event. With no subscribers nothing
        /// happens.
        /// </summary>
        protected void FireEventDevicesCacheChanged(NotifyCollectionChangedEventArgs _eventArgs)
        {
            DevicesCacheChanged?.Invoke(this, _eventArgs);
        }
    }
}
