namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte values; each type pairs brightness with one colour model from EnumDaliColourType.
   /// </summary>
   public enum EnumDaliGroupType : byte {
      Brightness = 0,
      BrightnessAndColourTemperature = 1,
      BrightnessAndRgb = 2,
      BrightnessAndRgbw = 3,
      BrightnessAndXyCoordinates = 4
   }
}
