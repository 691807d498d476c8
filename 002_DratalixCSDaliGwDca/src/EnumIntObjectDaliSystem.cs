namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte codes differ from EnumDaliSystem numbers; convert explicitly, never by cast.
   /// </summary>
   public enum EnumIntObjectDaliSystem : byte {
      Dali1 = 0xB,
      Dali2 = 0xC
   }
}
