namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Stop is zero, so a default-initialised field means stop.
   /// </summary>
   public enum EnumBlink : byte {
      Stop = 0,
      Start = 1
   }
}
