using System.Drawing;
using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A colour parameter. Value is the 32-bit ARGB value, written to the file as 8 hex digits;
    /// the ETS database holds a System.Drawing.Color.
    /// </summary>
    public class ParameterEntryColor : ParameterEntry<int>
    {
        public const string sTYPE_NAME = "Color";

        public override string TypeName
        {
            get { return sTYPE_NAME; }
        }

        public override object DatabaseValue
        {
            get { return Color.FromArgb(Value); }
        }

        public override string XmlValue
        {
            get { return Value.ToString("X8", CultureInfo.InvariantCulture); }
        }

        public ParameterEntryColor(string _sParameterId, int _nArgb)
            : base(_sParameterId, _nArgb)
        {
        }

        public static int Parse(string _sValue)
        {
            return int.Parse(_sValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }
    }
}
