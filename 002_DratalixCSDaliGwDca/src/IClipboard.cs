namespace Dratalix.CS.DaliGwDca {
   public interface IClipboard {
      /// <summary>
      /// Wraps clipboard access so it can be replaced behind this interface.
      /// </summary>
      void SetText( string _sText );
   }
}
