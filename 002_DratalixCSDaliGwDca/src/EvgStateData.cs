/*
 * Decodes a three-byte EVG state payload into EVG number, a state byte and function state. The
 * state byte is exposed twice, as the raw byte and as EnumEvgStateFlags, so callers can test named
 * flags or read bits that have no name.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class EvgStateData : RawDataBase
    {
        #region Constants (1)
        private const int nSIZEOF_RAW_DATA = 3;

        #endregion Constants

        #region Attributes (4)

        private byte m_bEvgNumber;
        private byte m_bState;
        private EnumEvgStateFlags m_eStateFlags;
        private EnumFunctionState m_eFunctionState;

        #endregion Attributes

        #region Properties (4)

        public byte EvgNumber
        {
            get
            {
                return m_bEvgNumber;
            }
        }

        public byte State
        {
            get
            {
                return m_bState;
            }
        }

        public EnumEvgStateFlags StateFlags
        {
            get
            {
                return m_eStateFlags;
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

        public EvgStateData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_bEvgNumber = RawData[0];
            m_bState = RawData[1];
            // The flags are a plain cast of the same byte, so bits without a named member stay set
            // in the enum value rather than being dropped.
            m_eStateFlags = (EnumEvgStateFlags)m_bState;
            m_eFunctionState = (EnumFunctionState)RawData[2];
        }

        #endregion Constructors
    }
}
