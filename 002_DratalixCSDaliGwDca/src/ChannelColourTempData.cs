/*
 * Decodes a five-byte channel colour-temperature payload into channel type, channel number, a
 * 16-bit colour temperature and function state. The temperature arrives as two bytes, high byte
 * first, and is assembled after the other fields are read.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class ChannelColourTempData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 5;

        #endregion Constants

        #region Attributes (4)

        private EnumChannelType m_eChannelType;
        private byte m_bChannelNumber;
        private ushort m_wColourTemp;
        private EnumFunctionState m_eFunctionState;

        #endregion Attributes

        #region Properties (4)

        public EnumChannelType ChannelType
        {
            get
            {
                return m_eChannelType;
            }
        }

        public byte ChannelNumber
        {
            get
            {
                return m_bChannelNumber;
            }
        }

        public ushort ColourTemp
        {
            get
            {
                return m_wColourTemp;
            }
        }

        public EnumFunctionState FunctionState
        {
            get
            {
                return m_eFunctionState;
            }
        }

        #endregion Properties

        #region Constructors (1)

        public ChannelColourTempData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_eChannelType = (EnumChannelType)RawData[0];
            m_bChannelNumber = RawData[1];

            byte bSigByte = RawData[2];
            byte bInsByte = RawData[3];

            m_eFunctionState = (EnumFunctionState)RawData[4];

            // Byte 2 is the high byte and byte 3 the low byte, so 0x0F and 0xA0 give 0x0FA0, which
            // is 4000. The shift happens in int and is cast back to ushort before the low byte is
            // ORed in.
            m_wColourTemp = (ushort)( bSigByte << 8 );
            m_wColourTemp |= bInsByte;
        }

        #endregion Constructors
    }
}
