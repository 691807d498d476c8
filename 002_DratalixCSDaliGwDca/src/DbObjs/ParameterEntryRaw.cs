using System;
using System.Globalization;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// A raw data parameter, written to the file as hex digits, two per byte. DatabaseValue is a
    /// copy, so the project never shares the entry's array.
    /// </summary>
    public class ParameterEntryRaw : ParameterEntry<byte[]>
    {
        public const string sTYPE_NAME = "Raw";

        public override string TypeName
        {
            get { return sTYPE_NAME; }
        }

        public override object DatabaseValue
        {
            get { return Value.Clone(); }
        }

        public override string XmlValue
        {
            get { return CSHelper.ConvertByteArrayToString(Value, -1, "{0:X2}", string.Empty); }
        }

        public ParameterEntryRaw(string _sParameterId, byte[] _baValue)
            : base(_sParameterId, _baValue)
        {
        }

        public static byte[] Parse(string _sValue)
        {
            if ((_sValue.Length % 2) != 0)
                throw new FormatException("Odd number of hex digits");

            byte[] baData = new byte[_sValue.Length / 2];
            for (int i = 0; i < baData.Length; i++)
                baData[i] = byte.Parse(_sValue.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);

            return baData;
        }
    }
}
