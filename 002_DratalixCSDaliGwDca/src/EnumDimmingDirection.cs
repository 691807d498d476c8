using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Up is bit 0x08 so it can be ORed with EnumDimmingCmd without clashing.
   /// </summary>
   [System.Flags]
   public enum EnumDimmingDirection : byte {
      Down = 0x00,
      Up = 0x08
   }
}
