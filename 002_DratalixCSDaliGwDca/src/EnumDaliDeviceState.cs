namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// dsUnknown is 0xffff, so a default-initialised value means dsNotAssigned.
   /// </summary>
   public enum EnumDaliDeviceState {
      dsUnknown = 0xffff,
      dsNotAssigned = 0,
      dsAssigned = 1
   }
}
