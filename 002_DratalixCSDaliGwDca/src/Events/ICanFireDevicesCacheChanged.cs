using System;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the DevicesCacheChanged event.
   /// </summary>
   public interface ICanFireDevicesCacheChanged {
      event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
   }
}
