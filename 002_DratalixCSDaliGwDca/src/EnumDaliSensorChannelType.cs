namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte-backed; 255 marks an unused channel, so new types stay below it.
   /// </summary>
   public enum EnumDaliSensorChannelType : byte {
      PushButton = 0,
      RotaryEncoderOrSlider = 1,
      Presence = 2,
      Lightness = 3,
      Unused = 255
   }
}
