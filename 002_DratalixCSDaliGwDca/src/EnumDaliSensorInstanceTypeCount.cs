namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Instances per DALI-2 control device (same as DaliSensorConst's instance maximum).
   /// </summary>
   public enum EnumDaliSensorInstanceTypeCount : byte {
      DALIMaxNumberOfInstances = 32
   }
}
