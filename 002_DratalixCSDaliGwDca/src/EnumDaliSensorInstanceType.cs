namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// 254 and 255 lie above the supported types; keep new types below 254.
   /// </summary>
   public enum EnumDaliSensorInstanceType : byte {
      itGeneric = 0,
      itPushButton = 1,
      itEncoder = 2,
      itPresence = 3,
      itLightness = 4,
      itNotSupported = 254,
      itUnused = 255
   }
}
