namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a colour temperature read for one device addressed by its device number.
  /// </summary>
  public class EvgColourTempReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bEvgNumber;
    private readonly ushort m_wColourTemp;

    // properties
    public byte EvgNumber
    {
      get { return m_bEvgNumber; }
    }

    /// <summary>
    /// Unsigned 16-bit range, 0 to 65535.
    /// </summary>
    public ushort ColourTemp
    {
      get { return m_wColourTemp; }
    }

    // constructors
    public EvgColourTempReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, ushort _wColourTemp) : base(_eDaliSystem)
    {
      m_bEvgNumber = _bEvgNumber;
      m_wColourTemp = _wColourTemp;
    }
  }
}
