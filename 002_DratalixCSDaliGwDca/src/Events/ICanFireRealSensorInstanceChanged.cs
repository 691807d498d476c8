using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the RealSensorInstanceChanged event.
   /// </summary>
   public interface ICanFireRealSensorInstanceChanged {
      event EventHandler<RealSensorInstanceChangedEventArgs> RealSensorInstanceChanged;
   }
}
