using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the RealSensorChanged event.
   /// </summary>
   public interface ICanFireRealSensorChanged {
      event EventHandler<RealSensorChangedEventArgs> RealSensorChanged;
   }
}
