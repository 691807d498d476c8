/*
 * Decodes a nine-byte blink-selection payload: the first eight bytes become a bit set of selected
 * EVGs and the last byte is the function state. The base constructor checks for null and a minimum
 * length, then this constructor builds the bit set from a copy of bytes 0 to 7 and casts byte 8.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class BlinkSelectedEvgsData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 9;

        #endregion Constants

        #region Attributes (2)

        private BitArrayExtended m_bitArraySelectedEvgs;
        private EnumFunctionStateBlinkSelectedEvgs m_eFunctionState;

        #endregion Attributes

        #region Properties (2)

        public BitArrayExtended SelectedEvgs
        {
            get
            {
                return m_bitArraySelectedEvgs;
            }
        }

        public EnumFunctionStateBlinkSelectedEvgs FunctionState
        {
            get
            {
                return m_eFunctionState;
            }
        }

        #endregion Properties

        #region Constructors (1)

        public BlinkSelectedEvgsData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_bitArraySelectedEvgs = CreateBitArraySelectedEvgs();
            m_eFunctionState = (EnumFunctionStateBlinkSelectedEvgs)RawData[8];
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Requires exactly nine bytes, while the constructor accepts longer arrays. A caller can
        /// check with this first to avoid the constructor's exceptions.
        /// </summary>
        public static bool IsValidData( byte[] _baRawData )
        {
            return ( _baRawData != null && _baRawData.Length == nSIZEOF_RAW_DATA );
        }

        private BitArrayExtended CreateBitArraySelectedEvgs()
        {
            // Copying into a separate eight-byte array keeps byte 8 out of the bit set and gives
            // the bit set its own bytes apart from RawData.
            byte[] ba = new byte[8];
            Array.Copy( RawData, 0, ba, 0, ba.Length );

            return new BitArrayExtended( ba );
        }

        #endregion Methods
    }

}
