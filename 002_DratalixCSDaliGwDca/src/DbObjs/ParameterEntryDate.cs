/*
 * Converts a date parameter between the value the ETS database holds and its export text.
 * CreateFromXml calls Parse for a Date element, and WriteXml writes XmlValue.
 */
using System;
using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A date parameter, written to the file in the round-trip format.
    /// </summary>
    public class ParameterEntryDate : ParameterEntry<DateTime>
    {
        public const string sTYPE_NAME = "Date";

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
            // The "o" format keeps the DateTime kind (a trailing Z for Utc, an offset for Local),
            // so Parse with RoundtripKind gives back the same kind.
            get { return Value.ToString("o", CultureInfo.InvariantCulture); }
        }

        public ParameterEntryDate(string _sParameterId, DateTime _dtValue)
            : base(_sParameterId, _dtValue)
        {
        }

        public static DateTime Parse(string _sValue)
        {
            return DateTime.Parse(_sValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
