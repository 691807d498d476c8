/*
 * Stores a colour as four bytes in the order blue, green, red, white and packs them into a 32-bit
 * value: blue in bits 0 to 7, green in 8 to 15, red in 16 to 23 and white in 24 to 31. The
 * constructors accept a four-byte array, a packed number, separate channels, or an RGB number plus
 * white. The value properties recompute from the array on each read.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class RgbwColour
    {
        #region Constants (4)
        const int nBIT_OFFSET_BLUE = 0;
        const int nBIT_OFFSET_GREEN = 8;
        const int nBIT_OFFSET_RED = 16;
        const int nBIT_OFFSET_WHITE = 24;

        #endregion Constants

        #region Attributes (1)

        /// <summary>
        /// Always four bytes once constructed; index 0 is blue and index 3 is white.
        /// </summary>
        private byte[]  m_baColourData;

        #endregion Attributes

        #region Properties (6)


        public byte B
        {
            get
            {
                return m_baColourData[0];
            }
        }


        public byte G
        {
            get
            {
                return m_baColourData[1];
            }
        }


        public byte R
        {
            get
            {
                return m_baColourData[2];
            }
        }


        public byte W
        {
            get
            {
                return m_baColourData[3];
            }
        }


        public uint RgbColourValue
        {
            get
            {
                return GetRgbColour();
            }
        }


        public uint RgbwColourValue
        {
            get
            {
                return GetRgbwColour();
            }
        }

        #endregion Properties

        #region Constructors (5)

        public RgbwColour( byte[] _baColourData )
        {
            if ( _baColourData == null )
            {
                throw new System.ArgumentNullException(
                    String.Format( "Argument is not valid. ['{0}' must not be 'null']", "_baColourData" ) );
            }

            if ( _baColourData.Length != 4 )
            {
                throw new System.ArgumentOutOfRangeException(
                    String.Format( "Argument is out of range. [{0} = {1}]", "Length", _baColourData.Length ) );
            }

            // The array is stored without copying, so later changes by the caller show up in this
            // colour.
            m_baColourData = _baColourData;
        }

        /// <summary>
        /// BitConverter.GetBytes uses the machine's byte order. On a little-endian machine
        /// 0x11223344 gives bytes 44 33 22 11, so B is 0x44 and W is 0x11, and RgbwColourValue
        /// returns 0x11223344 again.
        /// </summary>
        public RgbwColour( uint _nRgbwColour )
            : this( BitConverter.GetBytes( _nRgbwColour ) )
        {
        }

        public RgbwColour( byte _bRed, byte _bGreen, byte _bBlue )
            : this( _bRed, _bGreen, _bBlue, 0x0 )
        {
        }

        public RgbwColour( byte _bRed, byte _bGreen, byte _bBlue, byte _bWhite )
        {
            m_baColourData = new byte[4];
            m_baColourData[0] = _bBlue;
            m_baColourData[1] = _bGreen;
            m_baColourData[2] = _bRed;
            m_baColourData[3] = _bWhite;
        }

        public RgbwColour( uint _nRgbColour, byte _bAdditionalWhite )
        {
            m_baColourData = new byte[4];
            // Only the three low-order bytes are copied (on a little-endian machine), so any white
            // in the top byte of the number is replaced by the separate white value.
            Array.Copy( BitConverter.GetBytes( _nRgbColour ), m_baColourData, 3 );
            m_baColourData[3] = _bAdditionalWhite;
        }

        #endregion Constructors

        #region Methods (2)

        private uint GetRgbColour()
        {
            // Clears the white byte: 0x11223344 becomes 0x00223344.
            return GetRgbwColour() & 0x00FFFFFF;
        }


        private uint GetRgbwColour()
        {
            int  nValue = 0x0;

            var  clrB = (uint)B;
            var  clrG = (uint)G << 8;
            var  clrR = (uint)R << nBIT_OFFSET_RED;
            var  clrW = (uint)W << nBIT_OFFSET_WHITE;

            return (uint)( nValue | clrB | clrG | clrR | clrW );
        }

        #endregion Methods
    }
}
