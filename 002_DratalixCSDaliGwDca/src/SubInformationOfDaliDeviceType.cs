namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// The sub-information byte that the gateway reports for one device type of a control gear. Its
  /// meaning depends on the device type; SubInformationOfDaliDeviceType8 reads it for colour
  /// control gear.
  /// </summary>
  public class SubInformationOfDaliDeviceType
  {
    public const byte bNO_SUBINFO = 0x00;

    protected byte m_bRawValue;

    public byte RawValue
    {
      get
      {
        return m_bRawValue;
      }
      set
      {
        m_bRawValue = value;
      }
    }

    public SubInformationOfDaliDeviceType()
    : this(bNO_SUBINFO)
    {
    }

    public SubInformationOfDaliDeviceType(byte _bRawValue)
    {
      m_bRawValue = _bRawValue;
    }
  }
}
