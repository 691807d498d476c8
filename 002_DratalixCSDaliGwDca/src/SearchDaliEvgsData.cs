/*
 * Decodes the reply to a search for EVGs, laid out like the control-device search reply but with
 * function code 1. Byte 1 holds the total found, byte 2 the newly found and byte 3 the function
 * state. A reply with another function code leaves both counts at 0xFF and the state Unknown.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class SearchDaliEvgsData : FunctionStateData
    {
        #region Constants (1)

        #region Constant for invalid count of ECGs

        /// <summary>
        /// Marker for counts that were not read; exposed through int properties as 255.
        /// </summary>
        public const byte bINVALID_COUNT_FOUND_DEVICES = 0xFF;

        #endregion Constant for invalid count of ECGs

        #endregion Constants

        #region Attributes (2)

        private int m_nCountFoundDevices;
        private int m_nCountFoundNewDevices;

        #endregion Attributes

        #region Properties (2)

        #region Property: CountFoundDevices

        public int CountFoundDevices
        {
            get
            {
                return m_nCountFoundDevices;
            }
        }

        #endregion Property: CountFoundDevices

        #region Property: CountFoundNewDevices

        public int CountFoundNewDevices
        {
            get
            {
                return m_nCountFoundNewDevices;
            }
        }

        #endregion Property: CountFoundNewDevices

        #endregion Properties

        #region Constructors (1)

        public SearchDaliEvgsData( byte[] _baRawData )
            : base( _baRawData, 1 )
        {
            m_nCountFoundDevices = SearchDaliEvgsData.bINVALID_COUNT_FOUND_DEVICES;
            m_nCountFoundNewDevices = SearchDaliEvgsData.bINVALID_COUNT_FOUND_DEVICES;

            if ( IsValid )
            {
                m_nCountFoundDevices = RawData[1];
                m_nCountFoundNewDevices = RawData[2];
            }
        }

        #endregion Constructors

        /// <summary>
        /// For an invalid reply this prints 255 for both counts and Unknown as the function state.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "CountFoundDevices: {0}; CountFoundNewDevices: {1}; FunctionState: {2}",
                m_nCountFoundDevices, m_nCountFoundNewDevices, m_eFunctionState );
        }
    }

}
