using System.IO;
using System.Xml;

namespace Dratalix.CS.DaliGwDca.Data.Persister { 
  // This class provides a helper to load a XmlDocument from a MemoryStream
  public class CSXmlPersister
  {
    #region Constructors
    public CSXmlPersister()
    {
    }
    #endregion

    #region MemoryStream methods
    // Writes a given MemoryStream to a XmlDocument and returns it
    public static XmlDocument WriteToXMLDocument(MemoryStream _ms)
    {
      XmlDocument document = new XmlDocument();
      // With no resolver, external DTDs and entities referenced by the XML are not fetched.
      document.XmlResolver = null;
      if (_ms != null && _ms.Length > 0)
      {
        // Rewinds so a stream written just before is read from the start.
        _ms.Position = 0;
        document.Load(_ms);
      }
      return document;
    }    
    #endregion
  }
}
