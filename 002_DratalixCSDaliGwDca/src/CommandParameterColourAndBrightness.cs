namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The parameter of CallSetDaliDeviceColourAndBrightnessCommand: a colour packed as RgbwColour
    /// packs it and a brightness.
    /// </summary>
    public class CommandParameterColourAndBrightness : ICommandParameterColourAndBrightness
    {
        public uint Colour { get; }
        public byte Brightness { get; }

        public CommandParameterColourAndBrightness(uint _dwColour, byte _bBrightness)
        {
            Colour = _dwColour;
            Brightness = _bBrightness;
        }
    }
}
