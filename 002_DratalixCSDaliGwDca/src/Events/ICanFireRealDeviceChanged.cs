using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the RealDeviceChanged event.
   /// </summary>
   public interface ICanFireRealDeviceChanged {
      event EventHandler<RealDeviceChangedEventArgs> RealDeviceChanged;
   }
}
