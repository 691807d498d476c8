using System.Xml;

namespace Dratalix.CS.DaliGwDca.Data.Persister
{
    /// <summary>
    /// Reads and writes XML documents stored under a name.
    /// </summary>
    public interface IXmlPersister
    {
        /// <summary>
        /// Gives null when nothing is stored under the name.
        /// </summary>
        void ReadXmlDocument(string _sName, out XmlDocument _xmlDoc);
        void WriteXmlDocument(string _sName, XmlDocument _xmlDoc, bool _fOverrideIfExists = true);
    }
}
