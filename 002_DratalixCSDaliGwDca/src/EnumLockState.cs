namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Free is zero; Unknown at 255 keeps room below it.
   /// </summary>
   public enum EnumLockState : byte {
      Free = 0,
      Active,
      Releasing,
      Requesting,
      Error,
      Unknown = 255
   }
}
