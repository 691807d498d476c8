namespace Dratalix.CS.DaliGwDca.Data { 
  // A named block of binary data stored as addin data entry.
  public class CSDataEntry : IDataEntry
  {
    // member fields
    private readonly string m_sName;
    private readonly byte[] m_baData;

    // properties
    public string Name
    {
      get
      {
        return m_sName;
      }
    }

    /// <summary>
    /// Returns the stored array itself, so changes by a caller show up in this entry.
    /// </summary>
    public byte[] Data
    {
      get
      {
        return m_baData;
      }
    }

    // constructors
    public CSDataEntry() : this(string.Empty, new byte[1])
    {
    }

    public CSDataEntry(string _sName, byte[] _baData)
    {
      m_sName = _sName;
      m_baData = _baData;
    }
  }
}
