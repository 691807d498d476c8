namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// dcUnknown is 0xffff rather than zero, so a default field reads as dcGroup, not unknown.
   /// </summary>
   public enum EnumDaliDeviceCategory {
      dcUnknown = 0xffff,
      dcGroup = 0,
      dcSingleDevice = 1,
      dcSensor = 2,
      dcRealDeviceContainer = 3
   }
}
