using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca {
   public interface ICanShowDebugMsgData : ICanShowDebugMsg {
      /// <summary>
      /// Overload without a title for raw byte dumps.
      /// </summary>
      void ShowDebugMsgData( byte[] _baData );
      void ShowDebugMsgData( string _sTitle, byte[] _baData );
   }
}
