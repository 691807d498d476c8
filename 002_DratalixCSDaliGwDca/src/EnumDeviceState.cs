using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Flags: states combine bitwise, e.g. dsUpdate | dsInProgress is 0x8008.
   /// </summary>
   [System.Flags]
   public enum EnumDeviceState : ushort {
      dsUnknown = 0x0001,
      dsNoUpdate = 0x0002,
      dsOpenUpdate = 0x0004,
      dsUpdate = 0x0008,
      dsUpdateSecure = 0x0010,
      dsUpgrade = 0x0020,
      dsError = 0x0040,
      dsNewerFirmware = 0x0080,
      dsInProgress = 0x8000
   }
}
