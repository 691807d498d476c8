using System;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls {
   /// <summary>
   /// Error flags stored in the device parameters; several may be set at once.
   /// </summary>
   [Flags]
   public enum EnumErrorState {
      NoError = 0,
      ErrorGlobal = 1,
      ErrorDaliSystem1 = 2,
      ErrorDaliSystem2 = 4
   }
}
