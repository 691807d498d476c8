namespace Dratalix.CS.DaliGwDca {
   public interface ICommandParameterColourAndBrightness {
      /// <summary>
      /// Packed colour value sent with a brightness byte.
      /// </summary>
      uint Colour { get; }
      byte Brightness { get; }

   }
}
