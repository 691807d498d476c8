namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte-backed; 255 marks an unused slot, so new sensor types must take values below it.
   /// </summary>
   public enum EnumAppSensorType : byte {
      stSensorSwitch = 0,
      stSensorLights = 1,
      stSensorBlinds = 2,
      stSensorEncoder = 3,
      stSensorRotaryLights = 4,
      stSensorRotaryEncoder = 5,
      stSensorScene = 6,
      stSensorPresence = 7,
      stSensorPresenceAndLightness = 8,
      stSensorLightness = 9,
      stUnused = 255
   }
}
