namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Active is zero; Unknown is 255 so it cannot clash with new states below it.
   /// </summary>
   public enum EnumFunctionState : byte {
      Active = 0,
      Complete,
      Error,
      Unknown = 255
   }
}
