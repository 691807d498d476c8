namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a colour value read for one group; ColourType tells how to read Colour.
  /// </summary>
  public class DaliGroupColourReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bGroupNumber;
    private readonly EnumColourType m_eColourType;
    private readonly uint m_nColour;

    // properties
    public byte GroupNumber
    {
      get { return m_bGroupNumber; }
    }

    public EnumColourType ColourType
    {
      get { return m_eColourType; }
    }

    /// <summary>
    /// Packed into 32 bits; how it is unpacked depends on ColourType.
    /// </summary>
    public uint Colour
    {
      get { return m_nColour; }
    }

    // constructors
    public DaliGroupColourReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bGroupNumber, EnumColourType _eColourType, uint _nColour) : base(_eDaliSystem)
    {
      m_bGroupNumber = _bGroupNumber;
      m_eColourType = _eColourType;
      m_nColour = _nColour;
    }
  }
}
