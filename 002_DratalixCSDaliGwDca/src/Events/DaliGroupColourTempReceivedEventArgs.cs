namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a colour temperature read for one group of a system.
  /// </summary>
  public class DaliGroupColourTempReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bGroupNumber;
    private readonly ushort m_wColourTemp;

    // properties
    public byte GroupNumber
    {
      get { return m_bGroupNumber; }
    }

    /// <summary>
    /// Unsigned 16-bit, so values range from 0 to 65535.
    /// </summary>
    public ushort ColourTemp
    {
      get { return m_wColourTemp; }
    }

    // constructors
    public DaliGroupColourTempReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bGroupNumber, ushort _wColourTemp) : base(_eDaliSystem)
    {
      m_bGroupNumber = _bGroupNumber;
      m_wColourTemp = _wColourTemp;
    }
  }
}
