using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Packs a sensor instance's sub-information into one 16-bit word: the low byte is the resolution
  /// and the high byte holds additional-info flags.
  /// </summary>
  public class SubInformationOfDaliSensorInstanceType
  {
    public const byte bNO_SUBINFO = 0x00;

    public const byte bNO_ADDITIONAL_INFO = 0x00;

    public const byte bNO_ROTATION = 0x00;

    public const ushort wNO_SUBINFOS = 0x0000;

    public const byte bFLAG_ADDITIONAL_INFO_DRATALIX = 0x01;

    protected ushort m_wRawValue;

    public ushort RawValue
    {
      get
      {
        return m_wRawValue;
      }
      set
      {
        m_wRawValue = value;
      }
    }

    public byte AdditionalInfo
    {
      get
      {
        // High byte of the raw word; for example 0x0100 gives additional info 0x01 and resolution
        // 0x00.
        return CSHelper.GetHiByteFromWord(m_wRawValue);
      }
    }

    public byte Resolution
    {
      get
      {
        return CSHelper.GetLoByteFromWord(m_wRawValue);
      }
    }

    public bool IsGenericDratalix
    {
      get
      {
        // Only bit 0 is tested, so other bits set in the high byte do not affect this result.
        return ((AdditionalInfo & bFLAG_ADDITIONAL_INFO_DRATALIX) == bFLAG_ADDITIONAL_INFO_DRATALIX);
      }
    }

    public SubInformationOfDaliSensorInstanceType()
    : this(wNO_SUBINFOS)
    {
    }

    /// <summary>
    /// The word is built from the two bytes, resolution and then additional info, so it reads back
    /// through Resolution and AdditionalInfo.
    /// </summary>
    public SubInformationOfDaliSensorInstanceType(byte _bResolution, byte _bAdditionalInfo)
    : this(CSHelper.CreateWordOutOfTwoBytes(_bResolution, _bAdditionalInfo))
    {
    }

    public SubInformationOfDaliSensorInstanceType(ushort _wRawValue)
    {
      m_wRawValue = _wRawValue;
    }
  }
}
