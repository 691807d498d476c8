using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Flags: stages combine, e.g. all three loaded gives 0x0007.
   /// </summary>
   [System.Flags]
   public enum EnumEtsDeviceProgState {
      ApplicationProgramLoaded = 0x0001,
      CommunicationPartLoaded = 0x0002,
      ParametersLoaded = 0x0004
   }
}
