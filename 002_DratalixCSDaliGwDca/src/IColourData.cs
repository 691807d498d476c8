namespace Dratalix.CS.DaliGwDca {
   public interface IColourData {
      EnumColourType ColourType { get; }
      byte R { get; }
      byte G { get; }
      byte B { get; }
      byte W { get; }
      /// <summary>
      /// Packed colour value alongside the separate channel bytes.
      /// </summary>
      uint ColorValue { get; }

   }
}
