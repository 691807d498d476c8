namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// dasUnknown is 0xffff, so a default value reads as dasNotAssigned.
   /// </summary>
   public enum EnumDaliSensorAssignmentState {
      dasUnknown = 0xffff,
      dasNotAssigned = 0,
      dasPartiallyAssigned = 1,
      dasAssigned = 2
   }
}
