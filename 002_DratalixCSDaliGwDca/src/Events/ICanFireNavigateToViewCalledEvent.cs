using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the NavigateToViewCalled event.
   /// </summary>
   public interface ICanFireNavigateToViewCalledEvent {
      event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;
   }
}
