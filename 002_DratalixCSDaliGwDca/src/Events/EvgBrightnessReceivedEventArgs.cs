namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a brightness value read for one device addressed by its device number.
  /// </summary>
  public class EvgBrightnessReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bEvgNumber;
    private readonly byte m_bBrightness;

    // properties
    public byte EvgNumber
    {
      get { return m_bEvgNumber; }
    }

    /// <summary>
    /// Raw byte, 0 to 255, passed through unchanged.
    /// </summary>
    public byte Brightness
    {
      get { return m_bBrightness; }
    }

    // constructors
    public EvgBrightnessReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, byte _bBrightness) : base(_eDaliSystem)
    {
      m_bEvgNumber = _bEvgNumber;
      m_bBrightness = _bBrightness;
    }
  }
}
