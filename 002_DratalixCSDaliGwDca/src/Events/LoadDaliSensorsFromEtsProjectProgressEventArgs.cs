using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports progress of loading sensors from the project.
  /// </summary>
  public class LoadDaliSensorsFromEtsProjectProgressEventArgs : EventArgs
  {
    // member fields
    private int m_nNumberOfTotalSensors;
    private int m_nNumberOfProcessedSensors;
    private int m_nNumberOfSkippedSensors;
    private int m_nNumberOfSensors;

    // properties
    public int NumberOfTotalSensors
    {
      get { return m_nNumberOfTotalSensors; }
    }

    /// <summary>
    /// For a percentage, divide by NumberOfTotalSensors only when that is above zero.
    /// </summary>
    public int NumberOfProcessedSensors
    {
      get { return m_nNumberOfProcessedSensors; }
    }

    /// <summary>
    /// Counted apart from processed sensors.
    /// </summary>
    public int NumberOfSkippedSensors
    {
      get { return m_nNumberOfSkippedSensors; }
    }

    public int NumberOfSensors
    {
      get { return m_nNumberOfSensors; }
    }

    // constructors
    public LoadDaliSensorsFromEtsProjectProgressEventArgs(int _nNumberOfTotalSensors, int _nNumberOfProcessedSensors, int _nNumberOfSkippedSensors, int _nNumberOfSensors)
    {
      m_nNumberOfTotalSensors = _nNumberOfTotalSensors;
      m_nNumberOfProcessedSensors = _nNumberOfProcessedSensors;
      m_nNumberOfSkippedSensors = _nNumberOfSkippedSensors;
      m_nNumberOfSensors = _nNumberOfSensors;
    }
  }
}
