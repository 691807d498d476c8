using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Speicherung aller DALI-Geräte
  /// </summary>
  public interface IDaliDevicesCache : System.IDisposable
    , ICanFireDevicesCacheChanged
    , ICanFireDebugMsgEvent
  {
    #region Properties
    /// <summary>
    /// Keyed by device ID, so adding a second device with the same ID collides with the first.
    /// </summary>
    Dictionary<System.Guid, IDaliBaseDevice> DaliDevices { get; }

    #endregion


    #region Functions
    void Clear();

    /// <summary>
    /// Devices are stored under their ID, and changes go out through the cache-changed event.
    /// </summary>
    void AddDaliDevice(IDaliBaseDevice _baseDevice);

    /// <summary>
    /// Returns false when the device was not in the cache.
    /// </summary>
    bool RemoveDaliDevice(IDaliBaseDevice _baseDevice);


    IDaliBaseDevice GetDaliBaseDevice(System.Guid _gId);

    /// <summary>
    /// Looks the device up by ID as a real device.
    /// </summary>
    IDaliRealDevice GetDaliRealDevice(System.Guid _gId);

    IDaliVirtualDevice GetDaliVirtualDevice(System.Guid _gId);

    Dictionary<System.Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices();

    List<IDaliBaseDevice> GetListOfDaliBaseDevices();

    List<IDaliRealDevice> GetDaliRealDevices();

    List<IDaliVirtualDevice> GetDaliVirtualDevices();

    bool HasDaliDevice();

    void AddDaliDevicesFromListToCache(List<IDaliRealDevice> _liDaliRealDevices);

    /// <summary>
    /// One overload exists per element type because List&lt;T&gt; is not covariant, so a real or
    /// virtual list cannot be passed as a base list.
    /// </summary>
    void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliBaseDevice> _liDaliBaseDevices);

    void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliRealDevice> _liDaliRealDevices);

    void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliVirtualDevice> _liDaliVirtualDevices);
    #endregion

  }
}
