using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A parameter restricted to a list of values; the ETS database holds the chosen value as long.
    /// </summary>
    public class ParameterEntryRestriction : ParameterEntry<long>
    {
        public const string sTYPE_NAME = "Restriction";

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
            get { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        public ParameterEntryRestriction(string _sParameterId, long _lValue)
            : base(_sParameterId, _lValue)
        {
        }
    }
}
