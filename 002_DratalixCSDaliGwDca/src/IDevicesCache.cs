using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The devices of the ETS project that the device manager has loaded, keyed by their ETS id.
    /// </summary>
    public interface IDevicesCache : System.IDisposable
        , ICanFireDevicesCacheChanged
    {
        Dictionary<string, ICSDevice> Devices { get; }

        EnumDevicesCacheState State { get; set; }

        void Clear();

        /// <summary>
        /// A device with an id already in the cache replaces the cached one.
        /// </summary>
        void AddDevice(ICSDevice _csDevice);

        /// <summary>
        /// Null when no device with this id is cached.
        /// </summary>
        ICSDevice GetDevice(string _sId);

        bool HasDevice();
    }
}
