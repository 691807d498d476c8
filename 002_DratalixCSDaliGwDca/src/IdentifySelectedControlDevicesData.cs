using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Decodes the identify-selected-devices status block, which must be exactly nine bytes.
    /// </summary>
    public class IdentifySelectedControlDevicesData
                     : RawDataBase
    {
        #region --- constants ---
        private const Int32 nSIZEOF_RAW_DATA = 9;
        #endregion

        #region --- attributes ---
        private BitArrayExtended              m_bitArraySelectedControlDevices;
        private EnumFunctionStateIdentifySelectedControlDevices m_eFunctionState;
        #endregion

        #region --- properties ---
        public BitArrayExtended             SelectedControlDevices => m_bitArraySelectedControlDevices;
        public EnumFunctionStateIdentifySelectedControlDevices FunctionState => m_eFunctionState;

        #endregion

        #region --- construction ---
        public IdentifySelectedControlDevicesData(byte[] _baRawData)
        : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bitArraySelectedControlDevices = CreateBitArraySelectedControlDevices();
            // The ninth byte is the function state and is cast to the enum without a range check,
            // so unknown values pass through.
            m_eFunctionState = (EnumFunctionStateIdentifySelectedControlDevices)RawData[8];
        }
        #endregion

        #region --- methods ---
        /// <summary>
        /// Lets callers check the size before construction, since the constructor relies on the
        /// base class for size handling.
        /// </summary>
        public static bool IsValidData(byte[] _baRawData)
        {
            return ((_baRawData != null) && (_baRawData.Length == nSIZEOF_RAW_DATA));
        }
        #endregion

        #region --- private methods ---
        /// <summary>
        /// The first eight bytes hold one bit per control device, giving 64 selection flags.
        /// </summary>
        private BitArrayExtended CreateBitArraySelectedControlDevices()
        {
            var baDaliAddresses = new byte[8];
            Array.Copy(RawData, 0, baDaliAddresses, 0, baDaliAddresses.Length);
            return new BitArrayExtended(baDaliAddresses);
        }
        #endregion
    }
}
