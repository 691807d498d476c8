namespace Dratalix.CS.DaliGwDca.Events {
  /// <summary>
  /// Carries the state flags read from one device.
  /// </summary>
  public class EvgStateReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bEvgNumber;
    private readonly EnumEvgStateFlags m_eStateFlags;
    /// <summary>
    /// Not readonly, unlike the other fields, but only the constructor writes it.
    /// </summary>
    private bool m_fStateValid;

    // properties
    public byte EvgNumber
    {
      get { return m_bEvgNumber; }
    }

    public EnumEvgStateFlags StateFlags
    {
      get { return m_eStateFlags; }
    }

    public bool StateValid
    {
      get { return m_fStateValid; }
    }

    // constructors
    public EvgStateReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, EnumEvgStateFlags _eStateFlags, bool _fStateValid = true) : base(_eDaliSystem)
    {
      m_bEvgNumber = _bEvgNumber;
      m_eStateFlags = _eStateFlags;
      m_fStateValid = _fStateValid;
    }
  }
}
