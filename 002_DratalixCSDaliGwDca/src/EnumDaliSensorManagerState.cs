namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Unknown is zero, so a default field reads as Unknown.
   /// </summary>
   public enum EnumDaliSensorManagerState {
      Unknown = 0,
      Loading,
      Loaded
   }
}
