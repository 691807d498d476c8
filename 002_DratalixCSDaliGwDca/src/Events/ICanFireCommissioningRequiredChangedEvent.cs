using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the CommissioningRequiredChanged event.
   /// </summary>
   public interface ICanFireCommissioningRequiredChangedEvent {
      event EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;
   }
}
