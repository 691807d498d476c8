/*
 * Converts a float parameter between the database double and its export text. CreateFromXml calls
 * Parse, and the project gets Value unchanged.
 */
using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A floating point parameter, written to the file in the round-trip format.
    /// </summary>
    public class ParameterEntryFloat : ParameterEntry<double>
    {
        public const string sTYPE_NAME = "Float";

        public override string TypeName
        {
            get { return sTYPE_NAME; }
        }

        public override object DatabaseValue
        {
            get { return Value; }
        }

        public override string XmlValue
        {
            // "R" writes the digits that parse back to the same double, and the invariant culture
            // keeps the decimal point a dot.
            get { return Value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public ParameterEntryFloat(string _sParameterId, double _dValue)
            : base(_sParameterId, _dValue)
        {
        }

        public static double Parse(string _sValue)
        {
            // Float allows a sign, a decimal point and an exponent such as "1.5E-3", but no
            // thousands separators.
            return double.Parse(_sValue, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
