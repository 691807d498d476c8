namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries a colour value read for one single device; the colour bits must be read according to
  /// ColourType.
  /// </summary>
  public class DaliSingleDeviceColourReceivedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly byte m_bSingleDeviceNumber;
    private readonly EnumColourType m_eColourType;
    private readonly uint m_nColour;

    // properties
    public byte SingleDeviceNumber
    {
      get { return m_bSingleDeviceNumber; }
    }

    public EnumColourType ColourType
    {
      get { return m_eColourType; }
    }

    /// <summary>
    /// Handlers should check ColourType before splitting this value into components.
    /// </summary>
    public uint Colour
    {
      get { return m_nColour; }
    }

    // constructors
    public DaliSingleDeviceColourReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bSingleDeviceNumber, EnumColourType _eColourType, uint _nColour) : base(_eDaliSystem)
    {
      m_bSingleDeviceNumber = _bSingleDeviceNumber;
      m_eColourType = _eColourType;
      m_nColour = _nColour;
    }
  }
}
