namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Starts at 1, so a zero value is not a defined member.
   /// </summary>
   public enum EnumDaliSystem {
      Dali1 = 1,
      Dali2
   }
}
