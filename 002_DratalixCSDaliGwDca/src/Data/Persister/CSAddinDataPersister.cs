using Dratalix.Knx.Ets.Sdk.Project;
using System.IO;
using System.Xml;

namespace Dratalix.CS.DaliGwDca.Data.Persister { 
  // The CSAddinDataPersister provides access to the complete ets addin data.
  public class CSAddinDataPersister : IXmlPersister
  {
    #region member fields
    private ILogger m_log;    

    private string m_sAddinId;
    private IProject m_project;
    #endregion


    
    #region Constructors
    // constructor
    public CSAddinDataPersister(ILogger _log, IProject _project, string _sAddinId)
    {
      m_log = _log;
      m_sAddinId = _sAddinId;
      m_project = _project;
    }    
    #endregion

    #region IXmlPersister methods
    // read xmlDocument
    public void ReadXmlDocument(string _sName, out XmlDocument _xmlDoc)
    {
      _xmlDoc = null;
      MemoryStream ms = GetDataFromAddinData(_sName);
      if (ms != null)
      {
        _xmlDoc = WriteToXMLDocument(ms);
      }
    }

    // write xmlDocument
    public void WriteXmlDocument(string _sName, XmlDocument _xmlDoc, bool _fOverrideIfExists = true)
    {
      IDataEntry entry = CreateAddinDataEntryFromXmlDocument(_sName, _xmlDoc);
      WriteAddinData(entry, _fOverrideIfExists);
    }
    #endregion

    #region Addin data handling methods
    // Gets a complete AddinData entry by addinData name and ETS addin id
    private IAddinData GetAddinData(string _sName)
    {
      return GetAddinData(_sName, false);
    }

    // Gets a complete AddinData entry by addinData name or short name and ETS addin id
    private IAddinData GetAddinData(string _sName, bool _fByShortName)
    {
      IAddinData addinData = null;
      foreach (IAddinData ad in m_project.AddinData)
      {
        if (ad.AddinId == m_sAddinId)
        {
          // Contains is case-sensitive and matches any part, so a short name can hit several
          // entries; only the first is used.
          if (_fByShortName && ad.Name.Contains(_sName))
          {
            addinData = ad;
            break;
          }
          else
          {
            // Full names must match exactly.
            if (!_fByShortName && ad.Name == _sName)
            {
              addinData = ad;
              break;
            }
          }
        }
      }

      return addinData;
    }    

    // checks if addindata entry with given name exists
    private bool AddinDataExists(string _sName)
    {
      return GetAddinData(_sName) != null;
    }

    // checks if addindata entry with given shortname exists
    private bool AddinDataExistsByShortName(string _sShortName)
    {
      return GetAddinData(_sShortName, true) != null;
    }

    // Gets given addinData name from ets ProjectAddinData
    private MemoryStream GetDataFromAddinData(string _sName)
    {
      MemoryStream ms = null;
      IAddinData addinData = GetAddinData(_sName);
      if (addinData != null)
      {
        // Wraps the stored byte array for reading.
        ms = new MemoryStream(addinData.Data);
      }
      return ms;
    }

    // write addindata entry, optional you can override an existing entry or one will be created, default value is true
    private IAddinData WriteAddinData(IDataEntry _dataEntry, bool _fOverrideIfExists = true)
    {      
      IAddinData info = GetAddinData(_dataEntry.Name);
      // entry already exists
      if (info != null & _fOverrideIfExists)
      {
        m_project.AddinData.Delete(info);        
      }
      else if (info != null)
      {
        // When overriding is off and the entry exists, the existing entry is kept and returned.
        return info;
      }
      
      return m_project.AddinData.Add(_dataEntry.Name, _dataEntry.Data);      
    }    
    #endregion

    #region MemoryStream methods
    // Creates a DataEntry from a given xml document
    private static IDataEntry CreateAddinDataEntryFromXmlDocument(string _sName, XmlDocument _xmlDoc)
    {
      byte[] baData;
      using (MemoryStream ms = new MemoryStream())
      {
        // Saves the document with its declared encoding into memory.
        _xmlDoc.Save(ms);
        ms.Position = 0;
        // ToArray copies the whole buffer regardless of Position, so the reset has no effect on
        // the result.
        baData = ms.ToArray();
      }
      return new CSDataEntry(_sName, baData);
    }    

    // Creates a DataEntry from a given MemoryStream
    private static IDataEntry CreateAddinDataEntryFromMemoryStream(string _sName, MemoryStream _ms)
    {
      _ms.Position = 0;
      byte[] baData = _ms.ToArray();
      return new CSDataEntry(_sName, baData);
    }

    // Writes a given MemoryStream to a XmlDocument and returns it
    private XmlDocument WriteToXMLDocument(MemoryStream _ms)
    {
      XmlDocument document = new XmlDocument();
      // A null resolver stops the loader from fetching external DTDs or entities while reading
      // stored data.
      document.XmlResolver = null;
      // A null or empty stream gives an empty document instead of a load error; malformed XML
      // still throws from Load.
      if (_ms != null && _ms.Length > 0)
      {
        // Rewinds so a stream already read from is loaded from the start.
        _ms.Position = 0;
        document.Load(_ms);
      }
      return document;
    }    
    #endregion
  }
}
