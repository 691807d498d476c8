using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// The entries of one parameter block, looked up by parameter reference id. The ids are
    /// compared from their module or parameter part on ("_MD-…" or "_P-…"), so an export written by
    /// another version of the application program, whose ids carry another application prefix,
    /// still finds its parameters. Each TryGet gives null when no entry of that type has the id.
    /// </summary>
    public class ParameterEntrysCache
    {
        private readonly Dictionary<string, ParameterEntry> m_dicParameterEntrys = new Dictionary<string, ParameterEntry>();

        /// <summary>
        /// A later entry with the same id replaces an earlier one.
        /// </summary>
        public ParameterEntrysCache(IEnumerable<ParameterEntry> _parameterEntrys)
        {
            foreach (ParameterEntry entry in _parameterEntrys)
                m_dicParameterEntrys[GetIdWithinApplicationProgram(entry.ParameterId)] = entry;
        }

        public ParameterEntryNumber TryGetParameterNumber(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryNumber>(_sParameterId);
        }

        public ParameterEntryRestriction TryGetParameterRestriction(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryRestriction>(_sParameterId);
        }

        public ParameterEntryColor TryGetParameterColor(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryColor>(_sParameterId);
        }

        public ParameterEntryText TryGetParameterText(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryText>(_sParameterId);
        }

        public ParameterEntryRaw TryGetParameterRaw(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryRaw>(_sParameterId);
        }

        public ParameterEntryDate TryGetParameterDate(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryDate>(_sParameterId);
        }

        public ParameterEntryFloat TryGetParameterFloat(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryFloat>(_sParameterId);
        }

        public ParameterEntryIPAddress TryGetParameterIPAddress(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryIPAddress>(_sParameterId);
        }

        public ParameterEntryTime TryGetParameterTime(string _sParameterId)
        {
            return TryGetParameter<ParameterEntryTime>(_sParameterId);
        }

        private T TryGetParameter<T>(string _sParameterId) where T : ParameterEntry
        {
            ParameterEntry entry;
            if (_sParameterId != null && m_dicParameterEntrys.TryGetValue(GetIdWithinApplicationProgram(_sParameterId), out entry))
                return entry as T;

            return null;
        }

        /// <summary>
        /// The part of an ETS id that stays the same across projects, devices and versions of the
        /// application program: from the module part "_MD-" on if there is one, else from the
        /// parameter part "_P-" on, else the whole id. For example
        /// "M-00FA_A-0001-10-0000_P-200001_R-1" gives "_P-200001_R-1" and
        /// "P-0001-0_DI-1_MD-1_MI-2" gives "_MD-1_MI-2".
        /// </summary>
        public static string GetIdWithinApplicationProgram(string _sId)
        {
            int nIndex = _sId.IndexOf("_MD-");
            if (nIndex < 0)
                nIndex = _sId.IndexOf("_P-");

            return (nIndex < 0) ? _sId : _sId.Substring(nIndex);
        }
    }
}
