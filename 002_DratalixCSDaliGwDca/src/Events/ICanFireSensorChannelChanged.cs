using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the SensorChannelChanged event.
   /// </summary>
   public interface ICanFireSensorChannelChanged {
      event EventHandler<SensorChannelChangedEventArgs> SensorChannelChanged;
   }
}
