using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Sink side; signature fits EventHandler of DebugMessageEventArgs.
   /// </summary>
   public interface ICanHandleDebugMsg {
      void OnDebugMessageEvent( object sender, DebugMessageEventArgs e );
   }
}
