namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// OK is -1, so zero means Error; a default value is not success.
   /// </summary>
   public enum EnumDaliSystemFunctionState {
      OK = -1,
      Error = 0,
      InitializationInProgress = 1,
      AutoEvgReplacementInProgress = 2,
      StandbyPowerOff = 3,
      ShortcutDaliSystem = 4,
      ErrorCallingFunction = 0xff
   }
}
