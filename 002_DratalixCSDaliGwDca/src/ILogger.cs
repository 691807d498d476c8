namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Log sink of the plug-in; CSLoggerEts forwards it to the tool's log.
   /// </summary>
   public interface ILogger {
      bool IsDebugEnabled {
         get;
      }

      void Debug( string _sFormat, params object[] _obj );
      void Info( string _sFormat, params object[] _obj );
      void Warning( string _sFormat, params object[] _obj );
      void Error( string _sFormat, params object[] _obj );
   }
}
