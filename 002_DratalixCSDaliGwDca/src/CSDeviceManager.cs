/*
 * Keeps the devices that ETS hands over in m_liDevices and fills the devices cache from them,
 * either directly or on LoadDevicesWorker, whose DoWork handler calls the same synchronous load.
 * Each device is wrapped in a CSDevice with its hardware type, and a device is kept only if it
 * passes the filters: the manufacturer ids given to Init and the hardware types per manufacturer
 * given to the load, or else to Init. Init must therefore come before a load for its filters to
 * apply. Progress, completion and cache changes are passed on with the manager as sender. The
 * queries filter the cached devices by selection and by state flags through IsMatchDevice.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using Dratalix.CS.Base.Pattern;

using Dratalix.Knx.Ets.Sdk.Project;

using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Loads the devices that ETS hands to the plug-in into a cache (synchronously or on a
    /// background worker), keeping only the supported manufacturers and hardware types, and answers
    /// the queries on their selection and state.
    /// </summary>
    public class CSDeviceManager : DisposableBase, IDeviceManager
    {
        /// <summary>
        /// Length of every hardware type array built here, the same 6 bytes that
        /// CSDeviceInfo.HardwareType holds.
        /// </summary>
        private const int nHARDWARE_TYPE_SIZE = 6;

        /// <summary>
        /// Every state flag but dsUnknown; a device whose state shares a flag with this mask counts
        /// as having a known state.
        /// </summary>
        private const EnumDeviceState eSTATES_EXCEPT_UNKNOWN = EnumDeviceState.dsNoUpdate | EnumDeviceState.dsOpenUpdate | EnumDeviceState.dsUpdate
                                                             | EnumDeviceState.dsUpdateSecure | EnumDeviceState.dsUpgrade | EnumDeviceState.dsError
                                                             | EnumDeviceState.dsNewerFirmware | EnumDeviceState.dsInProgress;

        protected ILogger m_log                     = null;

        protected readonly IProject m_project       = null;

        /// <summary>
        /// Set to null by Dispose.
        /// </summary>
        private IDevicesCache m_devicesCache        = null;

        /// <summary>
        /// True when the cache was created here, so it is disposed here too.
        /// </summary>
        private readonly bool m_fOwnsDevicesCache;

        /// <summary>
        /// Never null, because the Devices setter turns null into an empty list.
        /// </summary>
        private List<IDevice> m_liDevices           = new List<IDevice>();

        /// <summary>
        /// Null means any manufacturer passes IsSupportedDevice.
        /// </summary>
        private HashSet<ushort> m_hsSupportedManufacturerIds                            = null;
        /// <summary>
        /// Used by the synchronous load when its own argument is null; null there means no hardware
        /// type check.
        /// </summary>
        private Dictionary<ushort, HashSet<ulong>> m_dicSupportedHWTypesForManufacturer  = null;

        /// <summary>
        /// Set to null by Dispose.
        /// </summary>
        private LoadDevicesWorker m_loadDevicesWorker = null;

        public IDevicesCache DevicesCache
        { get { return m_devicesCache; } }

        public IEnumerable<IDevice> Devices
        {
            set
            {
                // ToList keeps a snapshot, so later changes to the caller's sequence do not reach
                // it; the cache is not reloaded here, that needs a separate load.
                m_liDevices = value == null ? new List<IDevice>() : value.ToList();
                DeviceCollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Also true while a restarted load is waiting for the cancelled one to end.
        /// </summary>
        public bool IsWorkerBusy
        { get { return m_loadDevicesWorker.IsBusy; } }


        //##########################################
        //  Events
        public event EventHandler<NotifyCollectionChangedEventArgs> DeviceCollectionChanged;
        public event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
        /// <summary>
        /// Raised after errors and cancels too; Cancelled is true when the load was stopped through
        /// the progress callback.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> DeviceCacheLoadDevicesCompleteEvent;
        public event EventHandler<ProgressChangedEventArgs> DeviceCacheLoadDevicesProgressChangedEvent;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        //##########################################
        //  Constructors

        /// <summary>
        /// Without a cache (null) the manager creates its own.
        /// </summary>
        public CSDeviceManager(ILogger _log, IProject _project, IDevicesCache _devicesCache)
            : base()
        {
            if (_log == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log")); }
            if (_project == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project")); }

            m_log = _log;
            m_project = _project;

            // Only a cache created here is disposed in Dispose; a cache passed in stays the
            // caller's.
            m_fOwnsDevicesCache = _devicesCache == null;
            m_devicesCache = _devicesCache ?? new DevicesCache();
            // Removed again in Dispose, so the cache holds no reference back to a disposed
            // manager.
            m_devicesCache.DevicesCacheChanged += OnDevicesCache_DevicesCacheChanged;

            // The handler runs on the worker's thread and calls DoLoadDevicesFromEtsProjectSync.
            m_loadDevicesWorker = new LoadDevicesWorker(OnLoadDevicesWorker_DoWork);
            m_loadDevicesWorker.ProgressChangedEvent += OnLoadDevicesWorker_ProgressChanged;
            m_loadDevicesWorker.CompleteEvent += OnLoadDevicesWorker_RunWorkerCompleted;
        }

        protected override void Dispose(bool _fDisposing)
        {
            // Makes a second Dispose a no-op.
            if (Disposed) { return; }

            if (_fDisposing)
            {
                // The handlers are removed before the worker is disposed, so no progress or
                // completion reaches this manager afterwards; the worker's own Dispose cancels a
                // running load.
                if (m_loadDevicesWorker != null)
                {
                    m_loadDevicesWorker.ProgressChangedEvent -= OnLoadDevicesWorker_ProgressChanged;
                    m_loadDevicesWorker.CompleteEvent -= OnLoadDevicesWorker_RunWorkerCompleted;
                    m_loadDevicesWorker.Dispose();
                    m_loadDevicesWorker = null;
                }

                if (m_devicesCache != null)
                {
                    m_devicesCache.DevicesCacheChanged -= OnDevicesCache_DevicesCacheChanged;
                    if (m_fOwnsDevicesCache)
                    {
                        m_devicesCache.Dispose();
                    }
                    m_devicesCache = null;
                }
            }
            base.Dispose(_fDisposing);
        }


        //##########################################
        //  Statics

        /// <summary>
        /// The 6 bytes of the hardware type that the device's application program expects (device
        /// object, property 78); all zero when the program names none.
        /// </summary>
        public static byte[] GetHardwareTypeArray(IDevice _device)
        {
            // Starts from the all-zero array that is returned when the database has no hardware
            // type.
            var baHardwareType = CSHelper.CreateAndInitByteArrayWithZero(nHARDWARE_TYPE_SIZE);
            var baHardwareTypeDb = _device?.Hardware2Program?.ApplicationProgram?.HardwareType;

            if (baHardwareTypeDb != null)
            {
                // Right-aligned, as the number the bytes stand for.
                int nCount = Math.Min(baHardwareTypeDb.Length, nHARDWARE_TYPE_SIZE);
                // Example: 4 database bytes a b c d give 00 00 a b c d; 8 bytes keep only their
                // last 6, dropping the first two.
                Array.Copy(baHardwareTypeDb, baHardwareTypeDb.Length - nCount, baHardwareType, nHARDWARE_TYPE_SIZE - nCount, nCount);
            }

            return baHardwareType;
        }


        //##########################################
        //  Init and loading

        public void Init(HashSet<ushort> _hsSupportedManufacturerIds = null, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null)
        {
            // Replaces both filters; passing nothing clears them.
            m_hsSupportedManufacturerIds = _hsSupportedManufacturerIds;
            m_dicSupportedHWTypesForManufacturer = _dicSupportedHWTypesForManufacturer;
        }

        public IEnumerable<IDevice> GetAllDevicesFromEts()
        {
            // Returns the stored list itself, not a copy.
            return m_liDevices;
        }

        public void DoLoadDevicesFromEtsProject(Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer)
        {
            // A load that is still running is cancelled; the new one starts once it has ended.
            m_loadDevicesWorker.RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_dicSupportedHWTypesForManufacturer);
        }

        public bool DoLoadDevicesFromEtsProjectSync(Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer, Func<int, object, bool> _fncReportProgress)
        {
            // An explicit argument wins over the dictionary set by Init.
            var dicSupportedHWTypes = _dicSupportedHWTypesForManufacturer ?? m_dicSupportedHWTypesForManufacturer;
            // A local reference, so a new list assigned through Devices during a load does not
            // change the list being walked.
            var liDevices = m_liDevices;

            // Cleared first, so a cancelled or failed load leaves only the devices added so far.
            m_devicesCache.Clear();
            m_devicesCache.State = EnumDevicesCacheState.Loading;

            for (int i = 0; i < liDevices.Count; i++)
            {
                var device = liDevices[i];

                // With an empty device list the loop never runs, no progress is reported and the
                // cache ends as Loaded.
                if (IsSupportedDevice(device, dicSupportedHWTypes))
                {
                    var csDevice = new CSDevice(device);
                    // The expected hardware type is stored with the device for its IDeviceInfo.
                    csDevice.Info.HardwareType = GetHardwareTypeArray(device);
                    m_devicesCache.AddDevice(csDevice);
                }
                else
                {
                    ShowDebugMsg("Device {0} skipped: manufacturer or hardware type not supported", CSDevice.CreateNameFromDevice(device));
                }

                if (_fncReportProgress != null)
                {
                    // Reported after every device, skipped ones included; for the second of four
                    // devices the arguments are 2 and 4.
                    int nPercent = (int)CSHelper.CalculatePercentValue((uint)(i + 1), (uint)liDevices.Count);
                    // A false return is a cancel: the cache state drops to Unknown and the added
                    // devices remain.
                    if (!_fncReportProgress(nPercent, device))
                    {
                        m_devicesCache.State = EnumDevicesCacheState.Unknown;
                        return false;
                    }
                }
            }

            m_devicesCache.State = EnumDevicesCacheState.Loaded;
            return true;
        }

        private bool IsSupportedDevice(IDevice _device, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer)
        {
            var nManufacturerId = CSDevice.GetManufacturerIdFromProductDataBaseOfDevice(_device);

            // With a manufacturer filter set, a device without a manufacturer id is rejected.
            if (m_hsSupportedManufacturerIds != null && (!nManufacturerId.HasValue || !m_hsSupportedManufacturerIds.Contains(nManufacturerId.Value)))
            { return false; }

            if (_dicSupportedHWTypesForManufacturer != null)
            {
                HashSet<ulong> hsHardwareTypes;
                // A manufacturer missing from the dictionary is rejected even if it is in the id
                // set.
                if (!nManufacturerId.HasValue || !_dicSupportedHWTypesForManufacturer.TryGetValue(nManufacturerId.Value, out hsHardwareTypes))
                { return false; }

                // The device's 6-byte hardware type, as a number, must be in that manufacturer's
                // set.
                if (!hsHardwareTypes.Contains(CSHelper.ToUInt64(GetHardwareTypeArray(_device))))
                { return false; }
            }

            return true;
        }

        private void OnLoadDevicesWorker_DoWork(object _sender, DoWorkEventArgs _e)
        {
            // BackgroundWorkerBase hands the BackgroundWorker itself in as sender.
            var worker = (BackgroundWorker)_sender;

            // A null argument, or one of another type, makes the load fall back to the Init
            // dictionary.
            bool fCompleted = DoLoadDevicesFromEtsProjectSync(_e.Argument as Dictionary<ushort, HashSet<ulong>>, (nPercent, oUserState) =>
            {
                worker.ReportProgress(nPercent, oUserState);
                // Returns false once a cancel is requested, so the loop stops after the current
                // device.
                return !worker.CancellationPending;
            });

            // Setting Cancel makes the completion event report Cancelled.
            _e.Cancel = !fCompleted;
        }

        private void OnLoadDevicesWorker_ProgressChanged(object _sender, ProgressChangedEventArgs _e)
        {
            // UserState is the IDevice just processed.
            DeviceCacheLoadDevicesProgressChangedEvent?.Invoke(this, _e);
        }

        private void OnLoadDevicesWorker_RunWorkerCompleted(object _sender, RunWorkerCompletedEventArgs _e)
        {
            // An exception in the load would leave the cache in Loading, so the state is put back
            // to Unknown.
            if (_e.Error != null)
            {
                m_devicesCache.State = EnumDevicesCacheState.Unknown;
                m_log.Error("Loading the devices from the ETS project failed: {0}", _e.Error.Message);
            }
            DeviceCacheLoadDevicesCompleteEvent?.Invoke(this, _e);
        }


        //##########################################
        //  Worker

        public void DoCancelWorker()
        {
            // Also drops a load that waits to restart after a cancel.
            m_loadDevicesWorker.DoCancel();
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (IsWorkerBusy)
            {
                DoCancelWorker();
            }
        }


        //##########################################
        //  Device state

        /// <summary>
        /// Decides the state from the device object read last from the device: none read gives
        /// dsUnknown; a manufacturer id or hardware type that differs from the project's gives
        /// dsError. No update file is known here, so a matching device needs no update, unless an
        /// open update is already set and _fOpenUpdateOverridesUpdate keeps it.
        /// </summary>
        public void CheckAndUpdateDeviceState(ICSDevice _csDevice, bool _fOpenUpdateOverridesUpdate, Func<bool> _fncDoCancel)
        {
            if (_csDevice == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_csDevice")); }

            // A cancel before the device object is found gives null, and so dsUnknown.
            var interfaceObjectDevice = _csDevice.GetInterfaceObjectDevice(_fncDoCancel);
            EnumDeviceState eState;

            // Example: the device object reports manufacturer 5 while the project names none; 5
            // differs from the 0 used then, giving dsError.
            if (interfaceObjectDevice == null)
            {
                eState = EnumDeviceState.dsUnknown;
            }
            else if (_csDevice.Info.Error
                     || interfaceObjectDevice.ManufacturerId != (_csDevice.GetManufacturerIdFromProductDataBase() ?? 0)
                     || !CSHelper.ArraysEqual(interfaceObjectDevice.HardwareType, GetHardwareTypeArray(_csDevice.Device), false))
            {
                eState = EnumDeviceState.dsError;
            }
            else if (_fOpenUpdateOverridesUpdate && (_csDevice.GetDeviceState() & EnumDeviceState.dsOpenUpdate) != 0)
            {
                eState = EnumDeviceState.dsOpenUpdate;
            }
            else
            {
                eState = EnumDeviceState.dsNoUpdate;
            }

            _csDevice.SetDeviceState(eState);
        }

        /// <summary>
        /// The largest APDU the device takes, read over a connection to it; 0 when it cannot be
        /// reached.
        /// </summary>
        public int DetermineMaxUsableApduLengthToDevice(IDevice _device)
        {
            if (_device == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_device")); }

            int nMaxApduLength = 0;

            // The using disposes the device management even when Connect throws.
            using (var devMgmnt = m_project.Root.CreateDeviceManagement(_device, false))
            {
                try
                {
                    devMgmnt.Connect();
                    nMaxApduLength = devMgmnt.MaxApduLength;
                    // Reached only when Connect succeeded; MaxApduLength is read before
                    // disconnecting.
                    devMgmnt.Disconnect();
                }
                catch (Exception ex)
                {
                    // Any exception is logged and the method returns 0.
                    m_log.Error("Device {0} not reachable: {1}", CSDevice.CreateNameFromDevice(_device), ex.Message);
                }
            }

            return nMaxApduLength;
        }


        //##########################################
        //  Cache queries

        public ICSDevice GetDeviceFromCache(string _sId)
        {
            return m_devicesCache.GetDevice(_sId);
        }

        public int GetDevicesFromCache(ref List<IDevice> _liDevices, ref List<ICSDevice> _liCSDevices, bool _fCheckIndividualAddress, bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            // Given lists are reused and cleared, so they hold only this call's matches.
            _liDevices = _liDevices ?? new List<IDevice>();
            _liCSDevices = _liCSDevices ?? new List<ICSDevice>();
            _liDevices.Clear();
            _liCSDevices.Clear();

            foreach (var csDevice in GetListOfCachedDevices())
            {
                // Devices failing the address check are left out whatever their selection or
                // state.
                if (_fCheckIndividualAddress && !DeviceCommunication.CheckIndividualAddressOfDevice(csDevice.Device))
                { continue; }

                if (csDevice.IsMatchDevice(_fnIsSelected, _enStates))
                {
                    // Both lists grow together, so the same index names the same device, in sorted
                    // order.
                    _liDevices.Add(csDevice.Device);
                    _liCSDevices.Add(csDevice);
                }
            }

            return _liCSDevices.Count;
        }

        public Dictionary<string, ICSDevice>.ValueCollection GetDevicesFromCache()
        {
            // A live, unsorted view of the cache's dictionary that changes with the cache.
            return m_devicesCache.Devices.Values;
        }

        /// <summary>
        /// A sorted copy of the cached devices.
        /// </summary>
        public List<ICSDevice> GetListOfCachedDevices()
        {
            // The copy lets callers change the list; Sort uses the devices' CompareTo, which for
            // CSDevice puts devices with an individual address first, in address order, then sorts
            // by name.
            var liDevices = m_devicesCache.Devices.Values.ToList();
            liDevices.Sort();
            return liDevices;
        }

        public int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices)
        {
            // A null state matches any state, so every selected device is returned.
            return GetSelectedDevicesFromCache(ref _liSelectedDevices, null);
        }

        public int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices, EnumDeviceState? _enStates)
        {
            _liSelectedDevices = _liSelectedDevices ?? new List<ICSDevice>();
            _liSelectedDevices.Clear();
            _liSelectedDevices.AddRange(GetListOfCachedDevices().Where(d => d.IsMatchDevice(true, _enStates)));

            return _liSelectedDevices.Count;
        }

        public int GetSelectedDevicesWithStateFromCache(ref List<ICSDevice> _liSelectedDevicesWithState)
        {
            return GetSelectedDevicesFromCache(ref _liSelectedDevicesWithState, eSTATES_EXCEPT_UNKNOWN);
        }

        public int CountSelectedDevicesInCache()
        {
            return CountDevicesInCache(true, null);
        }

        public bool HasDevice()
        {
            return m_devicesCache.HasDevice();
        }

        public bool HasDeviceWithStateExceptUnknown()
        {
            return CountDevicesInCache(null, eSTATES_EXCEPT_UNKNOWN) > 0;
        }

        public bool HasSelectedDevice()
        {
            return CountDevicesInCache(true, null) > 0;
        }

        public bool HasSelectedDeviceWithState(EnumDeviceState? _enStates)
        {
            return CountDevicesInCache(true, _enStates) > 0;
        }

        public bool HasSelectedDeviceWithStateExceptUnknownAndError()
        {
            // dsError is taken out of the mask, so a device whose only flag is dsError does not
            // count.
            return CountDevicesInCache(true, eSTATES_EXCEPT_UNKNOWN & ~EnumDeviceState.dsError) > 0;
        }

        public bool HasSelectedDeviceWithStateUpdateOrOpenUpdate()
        {
            return CountDevicesInCache(true, EnumDeviceState.dsUpdate | EnumDeviceState.dsOpenUpdate) > 0;
        }

        private int CountDevicesInCache(bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            // Counts over the unsorted values without making a copy.
            return m_devicesCache.Devices.Values.Count(d => d.IsMatchDevice(_fnIsSelected, _enStates));
        }


        //##########################################
        //  Events

        private void OnDevicesCache_DevicesCacheChanged(object _sender, NotifyCollectionChangedEventArgs _e)
        {
            // Passed on with the manager as sender.
            DevicesCacheChanged?.Invoke(this, _e);
        }

        /// <summary>
        /// The background job that loads the devices; the manager does the work in its handler.
        /// </summary>
        private sealed class LoadDevicesWorker : BackgroundWorkerBase
        {
            /// <summary>
            /// The manager's DoWork handler is attached here, so the worker needs no code of its
            /// own.
            /// </summary>
            public LoadDevicesWorker(DoWorkEventHandler _doWork)
            {
                RegisterEventHandlerDoWork(_doWork);
            }
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
            // The format and arguments go to the log and to the event unformatted.
            m_log.Debug(_sFormat, _obj);
            DebugMessageEvent?.Invoke(this, new DebugMessageEventArgs(_sFormat, _obj));
        }
    }
}
