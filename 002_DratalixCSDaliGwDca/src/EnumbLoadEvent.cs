namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Starts at 1, so zero is not a defined event.
   /// </summary>
   public enum EnumbLoadEvent : byte {
      StartLoading=1,
      LoadCompleted=2,
      Additional=3,
      Unload=4
   }
}
