namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Mirrors EnumChannelType value for value.
   /// </summary>
   public enum EnumDaliChannelType : byte {
      DaliGroup = 0,
      DaliSingleDevice = 1
   }
}
