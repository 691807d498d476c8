/*
 * Decodes a four-byte channel brightness payload into channel type, channel number, brightness and
 * function state, one byte each in that order. The base constructor rejects null or arrays shorter
 * than four bytes before any index is read; extra bytes stay in RawData but are ignored here.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class ChannelBrightnessData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 4;

        #endregion Constants

        #region Attributes (4)

        private EnumChannelType m_eChannelType;
        private Byte m_bChannelNumber;
        private Byte m_bBrightness;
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

        public Byte ChannelNumber
        {
            get
            {
                return m_bChannelNumber;
            }
        }

        public Byte Brightness
        {
            get
            {
                return m_bBrightness;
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

        public ChannelBrightnessData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            // Enum casts do not check range, so an unknown byte value gives an unnamed enum value
            // rather than an exception.
            m_eChannelType = (EnumChannelType)RawData[0];
            m_bChannelNumber = RawData[1];
            m_bBrightness = RawData[2];
            m_eFunctionState = (EnumFunctionState)RawData[3];
        }

        #endregion Constructors
    }
}
