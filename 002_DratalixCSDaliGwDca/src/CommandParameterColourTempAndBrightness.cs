namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The parameter of CallSetDaliDeviceColourTempAndBrightnessCommand: a colour temperature in
    /// Kelvin and a brightness.
    /// </summary>
    public class CommandParameterColourTempAndBrightness : ICommandParameterColourTempAndBrightness
    {
        public ushort ColourTemp { get; }
        public byte Brightness { get; }

        public CommandParameterColourTempAndBrightness(ushort _wColourTemp, byte _bBrightness)
        {
            ColourTemp = _wColourTemp;
            Brightness = _bBrightness;
        }
    }
}
