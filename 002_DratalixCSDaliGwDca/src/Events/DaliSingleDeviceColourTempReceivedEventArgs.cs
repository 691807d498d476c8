namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a colour temperature read for one single device of a system.
  /// </summary>
  public class DaliSingleDeviceColourTempReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bSingleDeviceNumber;
    private readonly ushort m_wColourTemp;

    // properties
    public byte SingleDeviceNumber
    {
      get { return m_bSingleDeviceNumber; }
    }

    /// <summary>
    /// Unsigned 16-bit, 0 to 65535; no unit conversion is done here.
    /// </summary>
    public ushort ColourTemp
    {
      get { return m_wColourTemp; }
    }

    // constructors
    public DaliSingleDeviceColourTempReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bSingleDeviceNumber, ushort _wColourTemp) : base(_eDaliSystem)
    {
      m_bSingleDeviceNumber = _bSingleDeviceNumber;
      m_wColourTemp = _wColourTemp;
    }
  }
}
