namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// disUnknown is 0xffff, so a default value reads as disNotAssigned.
   /// </summary>
   public enum EnumDaliSensorInstanceAssignmentState {
      disUnknown = 0xffff,
      disNotAssigned = 0,
      disAssigned = 1
   }
}
