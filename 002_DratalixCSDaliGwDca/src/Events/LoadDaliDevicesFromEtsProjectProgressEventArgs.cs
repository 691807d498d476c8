using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports progress of loading devices from the project.
  /// </summary>
  public class LoadDaliDevicesFromEtsProjectProgressEventArgs : EventArgs
  {
    // member fields
    private int m_nNumberOfTotalDevices;
    private int m_nNumberOfProcessedDevices;
    private int m_nNumberOfSkippedDevices;    
    private int m_nNumberOfDevices;

    // properties
    public int NumberOfTotalDevices
    {
      get { return m_nNumberOfTotalDevices; }
    }

    /// <summary>
    /// Can be compared with NumberOfTotalDevices for a percentage, guarding against a total of
    /// zero.
    /// </summary>
    public int NumberOfProcessedDevices
    {
      get { return m_nNumberOfProcessedDevices; }
    }

    /// <summary>
    /// Tracked apart from the processed count.
    /// </summary>
    public int NumberOfSkippedDevices
    {
      get { return m_nNumberOfSkippedDevices; }
    }

    public int NumberOfDevices
    {
      get { return m_nNumberOfDevices; }
    }

    // constructors
    public LoadDaliDevicesFromEtsProjectProgressEventArgs(int _nNumberOfTotalDevices, int _nNumberOfProcessedDevices, int _nNumberOfSkippedDevices, int _nNumberOfDevices)
    {
      m_nNumberOfTotalDevices = _nNumberOfTotalDevices;
      m_nNumberOfProcessedDevices = _nNumberOfProcessedDevices;
      m_nNumberOfSkippedDevices = _nNumberOfSkippedDevices;
      m_nNumberOfDevices = _nNumberOfDevices;
    }
  }
}
