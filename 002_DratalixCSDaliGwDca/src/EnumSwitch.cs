namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Off is zero, so a default value switches off.
   /// </summary>
   public enum EnumSwitch : byte {
      Off = 0x00,
      On = 0x01
   }
}
