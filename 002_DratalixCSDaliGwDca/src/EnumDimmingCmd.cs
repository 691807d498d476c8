using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Combined with EnumDimmingDirection by OR, e.g. Start | Up gives 0x09.
   /// </summary>
   [System.Flags]
   public enum EnumDimmingCmd : byte {
      Stop = 0x00,
      Start = 0x01
   }
}
