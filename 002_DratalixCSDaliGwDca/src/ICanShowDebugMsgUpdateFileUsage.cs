using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca {
   public interface ICanShowDebugMsgUpdateFileUsage : ICanShowDebugMsg {
      /// <summary>
      /// Formats a message together with an update file usage value.
      /// </summary>
      void ShowDebugMsgUpdateFileUsage( string _sFormat, EnumUpdateFileUsage _eUsage );
   }
}
