using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Shared contract over the device cache, with selection and state filters layered on top.
  /// </summary>
  public interface IDaliDeviceManager : ICanFireDebugMsgEvent
  {

    #region Properties
    IDaliDevicesCache DaliDevicesCache { get; }

    EnumDaliDeviceManagerState State { get; }

    EnumDaliSystem DaliSystem { get; }
    #endregion


    #region Events
    event System.EventHandler<NotifyCollectionChangedEventArgs> DaliDevicesChanged;

    event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromEtsProjectCompleteEvent;
    event System.EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromEtsProjectProgressChangedEvent;
    #endregion


    #region Methods

    /// <summary>
    /// Counts the devices whose IsSelected flag is set.
    /// </summary>
    int CountSelectedDaliDevices();

    IDaliBaseDevice GetDaliDevice(System.Guid _gId);

    List<IDaliBaseDevice> GetDaliDevicesFromIds(List<System.Guid> _liDeviceIds);

    /// <summary>
    /// Returns a live view of the cache dictionary, so adding to or removing from the cache while
    /// enumerating it throws.
    /// </summary>
    Dictionary<System.Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices();

    /// <summary>
    /// The list is passed by ref so that matches can be added to the caller's list; the return
    /// value is the number of matches, and null filters match everything.
    /// </summary>
    int GetDaliDevicesFromCache(ref List<IDaliBaseDevice> _liDaliBaseDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enDeviceStates, EnumDaliDeviceCommissioningState? _enCommissioningState);

    List<IDaliBaseDevice> GetListOfDaliDevices();

    int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices);

    int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

    bool HasDaliDevice();

    /// <summary>
    /// Null filters act as wildcards, the same as in IsMatchDaliDevice.
    /// </summary>
    bool HasDaliDevice(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

    bool HasSelectedDaliDevice();

    bool HasSelectedDaliDeviceWithState(EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

    /// <summary>
    /// Same null-means-any rule as IDaliBaseDevice.IsMatchDaliDevice, applied here to a device
    /// passed in.
    /// </summary>
    bool IsMatchDaliDevice(IDaliBaseDevice _baseDevice, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
    #endregion
  }
}
