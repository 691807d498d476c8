using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the VirtualDeviceChanged event.
   /// </summary>
   public interface ICanFireVirtualDeviceChanged {
      event EventHandler<VirtualDeviceChangedEventArgs> VirtualDeviceChanged;
   }
}
