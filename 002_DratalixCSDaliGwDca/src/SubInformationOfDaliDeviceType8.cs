namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Sub-information of a colour control gear (device type 8): the colour type features byte. Bit 0
  /// is set when xy coordinates are supported, bit 1 when colour temperature is supported, bits 2
  /// to 4 give the number of primary colours and bits 5 to 7 the number of RGBWAF channels.
  /// </summary>
  public class SubInformationOfDaliDeviceType8 : SubInformationOfDaliDeviceType
  {
    public const byte bFLAG_XY_COORDINATES = 0x01;

    public const byte bFLAG_COLOUR_TEMPERATURE = 0x02;

    public const byte bMASK_NUMBER_OF_PRIMARY_COLOURS = 0x1C;

    public const byte bMASK_NUMBER_OF_RGBWAF_CHANNELS = 0xE0;

    public bool Supports_XY_Coordinates
    {
      get
      {
        return ((m_bRawValue & bFLAG_XY_COORDINATES) == bFLAG_XY_COORDINATES);
      }
    }

    public bool Supports_ColourTemperature
    {
      get
      {
        return ((m_bRawValue & bFLAG_COLOUR_TEMPERATURE) == bFLAG_COLOUR_TEMPERATURE);
      }
    }

    /// <summary>
    /// Red, green and blue need at least three RGBWAF channels.
    /// </summary>
    public bool Supports_RGB
    {
      get
      {
        return (NumberOfRgbwafChannels >= 3);
      }
    }

    /// <summary>
    /// White is the fourth RGBWAF channel, so RGBW needs at least four.
    /// </summary>
    public bool Supports_RGBW
    {
      get
      {
        return (NumberOfRgbwafChannels >= 4);
      }
    }

    public byte NumberOfPrimaryColours
    {
      get
      {
        return (byte)((m_bRawValue & bMASK_NUMBER_OF_PRIMARY_COLOURS) >> 2);
      }
    }

    public byte NumberOfRgbwafChannels
    {
      get
      {
        return (byte)((m_bRawValue & bMASK_NUMBER_OF_RGBWAF_CHANNELS) >> 5);
      }
    }

    public SubInformationOfDaliDeviceType8()
    : this(bNO_SUBINFO)
    {
    }

    public SubInformationOfDaliDeviceType8(byte _bRawValue)
    : base(_bRawValue)
    {
    }
  }
}
