namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a brightness value read for one group of a system.
  /// </summary>
  public class DaliGroupBrightnessReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bGroupNumber;
    private readonly byte m_bBrightness;

    // properties
    public byte GroupNumber
    {
      get { return m_bGroupNumber; }
    }

    /// <summary>
    /// Raw byte as received, 0 to 255, with no scaling applied here.
    /// </summary>
    public byte Brightness
    {
      get { return m_bBrightness; }
    }

    // constructors
    public DaliGroupBrightnessReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bGroupNumber, byte _bBrightness) : base(_eDaliSystem)
    {
      m_bGroupNumber = _bGroupNumber;
      m_bBrightness = _bBrightness;
    }
  }
}
