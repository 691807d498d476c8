namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Unknown is zero, so an uninitialised manager reads as Unknown.
   /// </summary>
   public enum EnumDaliDeviceManagerState {
      Unknown = 0,
      Loading,
      Loaded
   }
}
