namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Stop is zero, so a default value means stop.
   /// </summary>
   public enum EnumIdentify : byte {
      Stop = 0x00,
      Start = 0x01
   }
}
