using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Flags: each bit is one status, e.g. LampOn | FadeRunning is 0x14.
   /// </summary>
   [System.Flags]
   public enum EnumEvgStateFlags : byte {
      ControlGearFailure = 0x01,
      LampFailure = 0x02,
      LampOn = 0x04,
      LimitError = 0x08,
      FadeRunning = 0x10,
      ResetState = 0x20,
      ShortAddress = 0x40,
      PowerCycleSeen = 0x80
   }
}
