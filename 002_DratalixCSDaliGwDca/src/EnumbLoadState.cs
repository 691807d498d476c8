namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Unloaded is zero, so a default value reads as unloaded.
   /// </summary>
   public enum EnumbLoadState : byte {
      Unloaded=0,
      Loaded = 1,
      Loading = 2,
      Error = 3
   }
}
