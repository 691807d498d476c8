/*
 * Holds an IP address parameter as an IPAddress. CreateFromXml and CreateFromDatabase both build
 * it through Parse on text, so both paths accept the same forms.
 */
using System.Net;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// An IP address parameter, written to the file in its usual text form.
    /// </summary>
    public class ParameterEntryIPAddress : ParameterEntry<IPAddress>
    {
        public const string sTYPE_NAME = "IPAddress";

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
            // Gives dotted decimal for IPv4 and compressed hex for IPv6, both of which
            // IPAddress.Parse reads back.
            get { return Value.ToString(); }
        }

        public ParameterEntryIPAddress(string _sParameterId, IPAddress _value)
            : base(_sParameterId, _value)
        {
        }

        public static IPAddress Parse(string _sValue)
        {
            // Text that is not an address throws FormatException, which CreateFromXml wraps with
            // the id, type and value.
            return IPAddress.Parse(_sValue);
        }
    }
}
