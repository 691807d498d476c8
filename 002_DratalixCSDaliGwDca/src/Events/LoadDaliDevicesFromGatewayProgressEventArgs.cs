using System;
namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports the search state while devices are searched on the gateway, with running totals.
  /// </summary>
  public class LoadDaliDevicesFromGatewayProgressEventArgs : EventArgs
  {
    // member fields
    private EnumSearchDaliEvgsState m_eState;
    private int m_nNumberOfAllDevices;
    private int m_nNumberOfNewDevices;

    // properties
    public EnumSearchDaliEvgsState State
    {
      get { return m_eState; }
    }

    public int NumberOfAllDevices
    {
      get { return m_nNumberOfAllDevices; }
    }

    /// <summary>
    /// Kept apart from NumberOfAllDevices, so handlers can show how many of all found devices are
    /// new.
    /// </summary>
    public int NumberOfNewDevices
    {
      get { return m_nNumberOfNewDevices; }
    }

    // constructors
    public LoadDaliDevicesFromGatewayProgressEventArgs(EnumSearchDaliEvgsState _eState, int _nNumberOfAllDevices, int _nNumberOfNewDevices)
    {
      m_eState = _eState;
      m_nNumberOfAllDevices = _nNumberOfAllDevices;
      m_nNumberOfNewDevices = _nNumberOfNewDevices;
    }
  }
}
