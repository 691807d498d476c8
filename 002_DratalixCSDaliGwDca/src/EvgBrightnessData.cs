/*
 * Decodes a three-byte EVG brightness payload: EVG number, brightness and function state, one byte
 * each. The base constructor checks for null and at least three bytes, so the indexed reads here
 * cannot go past the array.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class EvgBrightnessData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 3;

        #endregion Constants

        #region Attributes (3)

        private byte m_bEvgNumber;
        private byte m_bBrightness;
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

        public byte Brightness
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

        public EvgBrightnessData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_bEvgNumber = RawData[0];
            m_bBrightness = RawData[1];
            // Any byte value is accepted; values with no named enum member are kept as they are.
            m_eFunctionState = (EnumFunctionState)RawData[2];
        }

        #endregion Constructors
    }

}
