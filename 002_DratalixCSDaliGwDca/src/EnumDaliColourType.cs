namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte values; note Rgb is 1 here but 0 in EnumColourType, so never cast between them.
   /// </summary>
   public enum EnumDaliColourType : byte {
      ColourTemperature = 0,
      Rgb = 1,
      Rgbw = 2,
      XyCoordinates = 3
   }
}
