using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Source side of the debug message event.
   /// </summary>
   public interface ICanFireDebugMsgEvent {
      event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
   }
}
