namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte values; zero means DaliSystem1 only.
   /// </summary>
   public enum EnumDaliSystemConfiguration : byte {
      DaliSystem1 = 0,
      DaliSystem1And2 = 1
   }
}
