/*
 * Decodes a four-byte EVG colour-temperature payload into EVG number, a 16-bit colour temperature
 * and function state. It matches the channel variant without the channel type byte, so the
 * temperature sits in bytes 1 and 2.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class EvgColourTempData : RawDataBase
    {
        #region Constants (1)

        private const int nSIZEOF_RAW_DATA = 4;

        #endregion Constants

        #region Attributes (3)

        private byte m_bEvgNumber;
        private UInt16 m_wColourTemp;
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

        public ushort ColourTemp
        {
            get
            {
                return m_wColourTemp;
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

        public EvgColourTempData( byte[] _baRawData )
            : base( _baRawData, nSIZEOF_RAW_DATA )
        {
            m_bEvgNumber = RawData[0];

            byte bSigByte = RawData[1];
            byte bInsByte = RawData[2];

            m_eFunctionState = (EnumFunctionState)RawData[3];

            // High byte first: bytes 0x0A and 0x8C give 0x0A8C, which is 2700. A high byte of 0xFF
            // still fits, because the int shift result is at most 0xFF00 before the cast.
            m_wColourTemp = (ushort)( bSigByte << 8 );
            m_wColourTemp |= bInsByte;
        }

        #endregion Constructors
    }
}
