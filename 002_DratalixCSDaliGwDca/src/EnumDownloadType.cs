namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// dtLoadAndActivate is zero, so a default value loads and activates.
   /// </summary>
   public enum EnumDownloadType {
      dtLoadAndActivate = 0,
      dtLoad = 1
   }
}
