using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the ConnectionStateChanged event.
   /// </summary>
   public interface ICanFireConnectionStateChangedEvent {
      event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
   }
}
