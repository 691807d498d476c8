namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Implicitly numbered from zero; reordering changes the stored values.
   /// </summary>
   public enum EnumDaliDeviceCommissioningState {
      dcsNotCommissioned = 0,
      dcsCommissioningRequired,
      dcsCommissioned
   }
}
