// Stand-in for the string extensions of the maker's extension library (Dratalix.CS.Extensions), which can't be
// had here.
namespace Dratalix.CS.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Returns the text unchanged if it has at most <paramref name="_nMaxLength"/> characters; otherwise cuts
        /// it so that the kept part plus <paramref name="_sSuffix"/> are exactly <paramref name="_nMaxLength"/>
        /// characters long.
        /// </summary>
        public static string Truncate(this string _sValue, int _nMaxLength, string _sSuffix)
        {
            if (_sValue == null || _sValue.Length <= _nMaxLength)
            {
                return _sValue;
            }

            return _sValue.Substring(0, _nMaxLength - _sSuffix.Length) + _sSuffix;
        }
    }
}
