using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the EtsProgFlagChanged event.
   /// </summary>
   public interface ICanFireEtsProgFlagChangedEvent {
      event EventHandler<EtsProgFlagChangedEventArgs> EtsProgFlagChanged;
   }
}
