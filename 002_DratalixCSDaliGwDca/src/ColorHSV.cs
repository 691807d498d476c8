using System.Windows.Media;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Hue/saturation/value colour. The setters clamp hue to at most 360 and saturation and value
    /// to 0..1, but the constructors assign the fields directly without clamping.
    /// </summary>
    public class ColorHSV
    {
        // Constants
        private const ushort nMIN_HUE = 0;
        private const ushort nMAX_HUE = 360;

        private static readonly decimal nMIN_SATURATION = (decimal)0;
        private static readonly decimal nMAX_SATURATION = (decimal)1;

        private static readonly decimal nMIN_VALUE = (decimal)0;
        private static readonly decimal nMAX_VALUE = (decimal)1;


        // Members
        private ushort m_hue;
        private decimal m_saturation;
        private decimal m_value;


        // Properties
        public ushort Hue
        {
            get
            {
                return m_hue;
            }
            set
            {                
                // Hue is unsigned, so only the upper bound needs a check; 400 becomes 360.
                m_hue = (value > nMAX_HUE) ? nMAX_HUE : value; 
            }
        }

        public decimal Saturation
        {
            get
            {
                return m_saturation;
            }
            set
            {
                if (value < nMIN_SATURATION)
                {
                    m_saturation = nMIN_SATURATION;
                }
                else if (value > nMAX_SATURATION)
                {
                    m_saturation = nMAX_SATURATION;
                }
                else
                {
                    m_saturation = value;
                }
            }
        }

        public decimal Value
        {
            get
            {
                return m_value;
            }
            set
            {
                if (value < nMIN_VALUE)
                {
                    m_value = nMIN_VALUE;
                }
                else if (value > nMAX_VALUE)
                {
                    m_value = nMAX_VALUE;
                }
                else
                {
                    m_value = value;
                }
            }
        }


        // Construction
        public ColorHSV() : this(0, (decimal)0, (decimal)0)
        {
        }

        /// <summary>
        /// The source must not be null; Hue is already a ushort, so the cast changes nothing.
        /// </summary>
        public ColorHSV(ColorHSV _colorHSV) : this((ushort)_colorHSV.Hue, _colorHSV.Saturation, _colorHSV.Value)
        {
        }

        public ColorHSV(ushort _hue, decimal _saturation, decimal _value)
        {
            m_hue = _hue;
            m_saturation = _saturation;
            m_value = _value;
        }

        /// <summary>
        /// Leaves all fields at zero, so the Color passed in is ignored.
        /// </summary>
        public ColorHSV(Color _color)
        {

        }



        // Functions
        public Color ToColor()
        {
            // Returns default(Color), which has every channel at zero, whatever the HSV values
            // are.
            return new Color();
        }
    }
}
