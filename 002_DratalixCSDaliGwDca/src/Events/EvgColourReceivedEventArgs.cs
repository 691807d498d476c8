namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a colour value read for one device; ColourType decides how the 32 bits in Colour are
  /// meant.
  /// </summary>
  public class EvgColourReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bEvgNumber;
    private readonly EnumColourType m_eColourType;
    private readonly uint m_nColour;

    // properties
    public byte EvgNumber
    {
      get { return m_bEvgNumber; }
    }

    public EnumColourType ColourType
    {
      get { return m_eColourType; }
    }

    /// <summary>
    /// Interpret only together with ColourType.
    /// </summary>
    public uint Colour
    {
      get { return m_nColour; }
    }

    // constructors
    public EvgColourReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, EnumColourType _eColourType, uint _nColour) : base(_eDaliSystem)
    {
      m_bEvgNumber = _bEvgNumber;
      m_eColourType = _eColourType;
      m_nColour = _nColour;
    }
  }
}
