/*
 * Decodes the reply to a search for DALI control devices: function code 9 at byte 0, total found
 * at byte 1, newly found at byte 2 and function state at byte 3. When the function code does not
 * match, both counts stay at 0xFF and the state stays Unknown. Callers use IsValid to tell real
 * counts from these defaults.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class SearchDaliControlDevicesData : FunctionStateData
    {
        #region Constants (1)

        #region Constant for invalid count of Control Devices

        /// <summary>
        /// Value the counts hold when the reply is not for function 9. Stored in int properties, it
        /// reads as 255.
        /// </summary>
        public const byte bINVALID_COUNT_FOUND_CONTROL_DEVICES = 0xFF;

        #endregion Constant for invalid count of Control Devices

        #endregion Constants

        #region Attributes (2)

        private int m_nCountFoundControlDevices;
        private int m_nCountFoundNewControlDevices;

        #endregion Attributes

        #region Properties (2)

        #region Property: CountFoundControlDevices

        public int CountFoundControlDevices
        {
            get
            {
                return m_nCountFoundControlDevices;
            }
        }

        #endregion Property: CountFoundControlDevices

        #region Property: CountFoundNewControlDevices

        public int CountFoundNewControlDevices
        {
            get
            {
                return m_nCountFoundNewControlDevices;
            }
        }

        #endregion property: CountFoundNewControlDevices

        #endregion Properties

        #region Constructors (1)

        public SearchDaliControlDevicesData( byte[] _baRawData )
            : base( _baRawData, 9 )
        {
            // Defaults are set first so the counts have a defined value when IsValid is false.
            m_nCountFoundControlDevices = SearchDaliControlDevicesData.bINVALID_COUNT_FOUND_CONTROL_DEVICES;
            m_nCountFoundNewControlDevices = SearchDaliControlDevicesData.bINVALID_COUNT_FOUND_CONTROL_DEVICES;

            if ( IsValid )
            {
                m_nCountFoundControlDevices = RawData[1];
                m_nCountFoundNewControlDevices = RawData[2];
            }
        }

        #endregion Constructors

        /// <summary>
        /// Reports both counts and the function state inherited from FunctionStateData; an invalid
        /// reply prints 255 for both counts.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "CountFoundControlDevices: {0}; CountFoundNewControlDevices: {1}; FunctionState: {2}",
                m_nCountFoundControlDevices, m_nCountFoundNewControlDevices, m_eFunctionState );
        }
    }
}
