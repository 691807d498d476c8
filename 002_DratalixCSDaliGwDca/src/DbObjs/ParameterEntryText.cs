/*
 * A text parameter is written and given to the database unchanged. CreateFromDatabase stores an
 * empty string when the project value is null or not a string.
 */
namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A text parameter.
    /// </summary>
    public class ParameterEntryText : ParameterEntry<string>
    {
        public const string sTYPE_NAME = "Text";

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
            get { return Value; }
        }

        public ParameterEntryText(string _sParameterId, string _sValue)
            : base(_sParameterId, _sValue)
        {
        }
    }
}
