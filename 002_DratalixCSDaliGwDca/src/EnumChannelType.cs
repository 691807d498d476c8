namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Values 0 and 1 match EnumDaliChannelType; keep both in step if either changes.
   /// </summary>
   public enum EnumChannelType : byte {
      DaliGroup = 0,
      DaliSingleDevice = 1
   }
}
