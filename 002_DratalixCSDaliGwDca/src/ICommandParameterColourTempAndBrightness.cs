namespace Dratalix.CS.DaliGwDca {
   public interface ICommandParameterColourTempAndBrightness {
      /// <summary>
      /// Colour temperature as a 16-bit value paired with brightness.
      /// </summary>
      ushort ColourTemp { get; }
      byte Brightness { get; }

   }
}
