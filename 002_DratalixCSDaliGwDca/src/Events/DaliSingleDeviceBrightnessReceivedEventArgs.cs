namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a brightness value read for one single device of a system.
  /// </summary>
  public class DaliSingleDeviceBrightnessReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bSingleDeviceNumber;
    private readonly byte m_bBrightness;

    // properties
    public byte SingleDeviceNumber
    {
      get { return m_bSingleDeviceNumber; }
    }

    /// <summary>
    /// Raw byte as received, 0 to 255, not converted to a percentage here.
    /// </summary>
    public byte Brightness
    {
      get { return m_bBrightness; }
    }

    // constructors
    public DaliSingleDeviceBrightnessReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bSingleDeviceNumber, byte _bBrightness) : base(_eDaliSystem)
    {
      m_bSingleDeviceNumber = _bSingleDeviceNumber;
      m_bBrightness = _bBrightness;
    }
  }
}
