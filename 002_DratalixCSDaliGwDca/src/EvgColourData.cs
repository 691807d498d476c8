/*
 * Decodes a seven-byte EVG colour payload: byte 0 is the EVG number, bytes 1 to 5 describe the
 * colour and byte 6 is the function state. The colour part has the same layout as in the channel
 * colour payload, shifted one byte left because there is no channel type.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class EvgColourData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 7;

        #endregion Constants

        #region Attributes (3)

        private byte m_bEvgNumber;
        private IColourData m_colourData;
        private EnumFunctionState m_eFunctionState;

        #endregion Attributes

        #region Properties (3)

        public byte EvgNumber
        {
            get
            {
                return m_bEvgNumber;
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

        public EvgColourData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_bEvgNumber = RawData[0];
            // Byte 1 is the colour type, followed by red, green, blue and white.
            m_colourData = new ColourData( (EnumColourType)RawData[1], RawData[2], RawData[3], RawData[4], RawData[5] );
            m_eFunctionState = (EnumFunctionState)RawData[6];
        }

        #endregion Constructors
    }

}
