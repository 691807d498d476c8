/*
 * Holds a time parameter as TimeSpan. CreateFromXml parses the export text; CreateFromDatabase
 * takes the project value directly when it is already a TimeSpan.
 */
using System;
using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A time parameter, written to the file in the constant format ([d.]hh:mm:ss[.fffffff]).
    /// </summary>
    public class ParameterEntryTime : ParameterEntry<TimeSpan>
    {
        public const string sTYPE_NAME = "Time";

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
            // For example, one day, 2 h 3 min 4.5 s gives "1.02:03:04.5000000".
            get { return Value.ToString("c", CultureInfo.InvariantCulture); }
        }

        public ParameterEntryTime(string _sParameterId, TimeSpan _tsValue)
            : base(_sParameterId, _tsValue)
        {
        }

        public static TimeSpan Parse(string _sValue)
        {
            // ParseExact with "c" reads back only that constant form, so any other layout throws
            // FormatException.
            return TimeSpan.ParseExact(_sValue, "c", CultureInfo.InvariantCulture);
        }
    }
}
