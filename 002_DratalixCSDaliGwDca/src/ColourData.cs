/*
 * Holds a colour type and four 8-bit channels taken from a payload and turns them into a packed
 * 32-bit value on demand. Each read of ColorValue builds a fresh RgbwColour from the stored
 * channels. The packing layout is therefore defined in RgbwColour, with blue in the lowest byte
 * and white in the highest.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class ColourData : IColourData
    {
        #region Attributes (5)

        private EnumColourType m_eColourType;
        private byte m_bColourRed;
        private byte m_bColourGreen;
        private byte m_bColourBlue;
        private byte m_bColourWhite;

        #endregion Attributes

        #region Properties (6)

        public EnumColourType ColourType
        {
            get
            {
                return m_eColourType;
            }
        }

        public byte R
        {
            get
            {
                return m_bColourRed;
            }
        }

        public byte G
        {
            get
            {
                return m_bColourGreen;
            }
        }

        public byte B
        {
            get
            {
                return m_bColourBlue;
            }
        }

        public byte W
        {
            get
            {
                return m_bColourWhite;
            }
        }

        /// <summary>
        /// Rgb gives the value with white cleared; Rgbw and every other type, including values
        /// outside the enum, include white. With R 0x10, G 0x20, B 0x30 and W 0x40 the results are
        /// 0x00102030 and 0x40102030.
        /// </summary>
        public uint ColorValue
        {
            get
            {
                switch (m_eColourType)
                {
                case EnumColourType.Rgb:

                    return GetRgbColor();

                case EnumColourType.Rgbw:

                    return GetRgbwColor();

                default:

                    return GetRgbwColor();
                }
            }
        }

        #endregion Properties

        #region Constructors (1)

        public ColourData( EnumColourType _eColourType, byte _bColourRed, byte _bColourGreen,
                           byte _bColourBlue, byte _bColourWhite )
        {
            m_eColourType = _eColourType;
            m_bColourRed = _bColourRed;
            m_bColourGreen = _bColourGreen;
            m_bColourBlue = _bColourBlue;
            m_bColourWhite = _bColourWhite;
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// The three-channel RgbwColour constructor sets white to zero and RgbColourValue masks off
        /// the top byte, so white never reaches this result.
        /// </summary>
        private uint GetRgbColor()
        {
            RgbwColour rgbwColour = new RgbwColour( R, G, B );
            return rgbwColour.RgbColourValue;
        }

        private uint GetRgbwColor()
        {
            RgbwColour rgbwColour = new RgbwColour( R, G, B, W );
            return rgbwColour.RgbwColourValue;
        }

        #endregion Methods
    }
}
