using System;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the SensorsCacheChanged event.
   /// </summary>
   public interface ICanFireSensorsCacheChanged {
      event EventHandler<NotifyCollectionChangedEventArgs> SensorsCacheChanged;
   }
}
