using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the SensorAssignmentChanged event.
   /// </summary>
   public interface ICanFireSensorAssignmentChanged {
      event EventHandler<SensorAssignmentChangedEventArgs> SensorAssignmentChanged;
   }
}
