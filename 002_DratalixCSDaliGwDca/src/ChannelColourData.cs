/*
 * Decodes an eight-byte channel colour payload: byte 0 is the channel type, byte 1 the channel
 * number, bytes 2 to 6 a colour and byte 7 the function state. The colour bytes go to ColourData,
 * which can later pack them into a 32-bit value through RgbwColour.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class ChannelColourData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 8;

        #endregion Constants

        #region Attributes (4)

        private EnumChannelType m_eChannelType;
        private Byte m_bChannelNumber;
        private IColourData m_colourData;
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

        public IColourData ColourData
        {
            get
            {
                return m_colourData;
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

        public ChannelColourData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_eChannelType = (EnumChannelType)RawData[0];
            m_bChannelNumber = RawData[1];
            // Byte 2 picks the colour type and bytes 3 to 6 are red, green, blue and white. All
            // four channels are stored even for an RGB type, where ColorValue later drops white.
            m_colourData = new ColourData( (EnumColourType)RawData[2], RawData[3], RawData[4], RawData[5], RawData[6] );
            m_eFunctionState = (EnumFunctionState)RawData[7];
        }

        #endregion Constructors
    }
}
