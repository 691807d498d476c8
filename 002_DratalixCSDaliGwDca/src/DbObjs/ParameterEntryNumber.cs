/*
 * Stores a number parameter as long. CreateFromXml also uses this Parse for Restriction entries,
 * so both types read and write plain invariant integers.
 */
using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A number parameter; the ETS database holds it as long.
    /// </summary>
    public class ParameterEntryNumber : ParameterEntry<long>
    {
        public const string sTYPE_NAME = "Number";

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
            // The invariant culture writes no group separators and "-" as the sign, e.g. -42 gives
            // "-42".
            get { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        public ParameterEntryNumber(string _sParameterId, long _lValue)
            : base(_sParameterId, _lValue)
        {
        }

        public static long Parse(string _sValue)
        {
            // Integer allows surrounding whitespace and a leading sign. A value beyond the long
            // range throws OverflowException, which CreateFromXml wraps.
            return long.Parse(_sValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
