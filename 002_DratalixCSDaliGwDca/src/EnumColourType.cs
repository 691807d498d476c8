namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte values for the colour layout; Rgbw adds the white channel.
   /// </summary>
   public enum EnumColourType : byte {
      Rgb = 0,
      Rgbw = 1
   }
}
