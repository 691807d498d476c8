using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Loads devices from the ETS project into a cache keyed by string id and tracks their
    /// selection and state.
    /// </summary>
    public interface IDeviceManager : IHasBackgroundWorker, IDisposable , ICanFireDebugMsgEvent
    {
        // Properties
        IDevicesCache DevicesCache { get; }
        /// <summary>
        /// Write-only; sets the source device list.
        /// </summary>
        IEnumerable<IDevice> Devices { set; }

        // Events
        event EventHandler<NotifyCollectionChangedEventArgs> DeviceCollectionChanged;
        event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
        event EventHandler<RunWorkerCompletedEventArgs> DeviceCacheLoadDevicesCompleteEvent;
        event EventHandler<ProgressChangedEventArgs> DeviceCacheLoadDevicesProgressChangedEvent;

        // Methods
        void CheckAndUpdateDeviceState(ICSDevice _csDevice, bool _fOpenUpdateOverridesUpdate , Func<bool> _fncDoCancel);
        int CountSelectedDevicesInCache();
        int DetermineMaxUsableApduLengthToDevice(IDevice _device);
        /// <summary>
        /// Runs asynchronously; progress and completion come through the events above. Only the
        /// listed hardware types per manufacturer are loaded.
        /// </summary>
        void DoLoadDevicesFromEtsProject(Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer);
        /// <summary>
        /// Synchronous form; the callback gets a percentage and user state and returns whether to
        /// go on.
        /// </summary>
        bool DoLoadDevicesFromEtsProjectSync(Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer, Func<int, object, bool> _fncReportProgress);
        IEnumerable<IDevice> GetAllDevicesFromEts();
        ICSDevice GetDeviceFromCache(string _sId);
        /// <summary>
        /// Fills both ref lists in parallel and returns the count; a null filter skips that
        /// criterion.
        /// </summary>
        int GetDevicesFromCache(ref List<IDevice> _liDevices, ref List<ICSDevice> _liCSDevices, bool _fCheckIndividualAddress, bool? _fnIsSelected, EnumDeviceState? _enStates);
        /// <summary>
        /// Returns a live view of the cache values.
        /// </summary>
        Dictionary<string, ICSDevice>.ValueCollection GetDevicesFromCache();
        List<ICSDevice> GetListOfCachedDevices();
        int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices);
        int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices, EnumDeviceState? _enStates);
        int GetSelectedDevicesWithStateFromCache(ref List<ICSDevice> _liSelectedDevicesWithState);
        bool HasDevice();
        bool HasDeviceWithStateExceptUnknown();
        bool HasSelectedDevice();
        bool HasSelectedDeviceWithState(EnumDeviceState? _enStates);
        bool HasSelectedDeviceWithStateExceptUnknownAndError();
        bool HasSelectedDeviceWithStateUpdateOrOpenUpdate();
        /// <summary>
        /// Both arguments are optional; when null, no supported set is passed in.
        /// </summary>
        void Init(HashSet<ushort> _hsSupportedManufacturerIds = null , Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null);
    }
}
