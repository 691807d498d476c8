using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the UseProjectedNameChanged event.
   /// </summary>
   public interface ICanFireUseProjectedNameChangedEvent {
      event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;
   }
}
