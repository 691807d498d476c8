using System;
namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports the search state while sensors are searched on the gateway, with running totals.
  /// </summary>
  public class LoadDaliSensorsFromGatewayProgressEventArgs : EventArgs
  {
    // member fields
    private EnumSearchDaliControlDevicesState m_eState;
    private int m_nNumberOfAllSensors;
    private int m_nNumberOfNewSensors;

    // properties
    public EnumSearchDaliControlDevicesState State
    {
      get { return m_eState; }
    }

    public int NumberOfAllSensors
    {
      get { return m_nNumberOfAllSensors; }
    }

    /// <summary>
    /// Kept apart from NumberOfAllSensors so the new share of all found sensors can be shown.
    /// </summary>
    public int NumberOfNewSensors
    {
      get { return m_nNumberOfNewSensors; }
    }

    // constructors
    public LoadDaliSensorsFromGatewayProgressEventArgs(EnumSearchDaliControlDevicesState _eState, int _nNumberOfAllSensors, int _nNumberOfNewSensors)
    {
      m_eState = _eState;
      m_nNumberOfAllSensors = _nNumberOfAllSensors;
      m_nNumberOfNewSensors = _nNumberOfNewSensors;
    }
  }
}
