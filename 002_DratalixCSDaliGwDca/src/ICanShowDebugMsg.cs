using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca {
   public interface ICanShowDebugMsg : ICanFireDebugMsgEvent {
      /// <summary>
      /// Format string with arguments, as in string.Format.
      /// </summary>
      void ShowDebugMsg( string _sFormat, params object[] _obj );
   }
}
