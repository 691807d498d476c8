using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports progress while several devices are unloaded, one event per device.
  /// </summary>
  public class UnloadDevicesProgressEventArgs : EventArgs
  {
    #region Member fields
    private readonly int m_nOverallDevices;
    private readonly int m_nCompletedDevices;
    private readonly ICSDevice m_csDevice;
    private readonly bool m_fFullUnload;
    private readonly bool m_fEtsCommissioning;
    #endregion    

    #region Properties
    public int OverallDevices
    {
      get { return m_nOverallDevices; }
    }

    /// <summary>
    /// Not clamped to OverallDevices; a progress percentage such as 3 of 12 giving 25 must guard
    /// against a zero overall count.
    /// </summary>
    public int CompletedDevices
    {
      get { return m_nCompletedDevices; }
    }

    public ICSDevice Device
    {
      get { return m_csDevice; }
    }

    public bool FullUnload
    {
      get { return m_fFullUnload; }
    }

    public bool EtsCommissioning
    {
      get { return m_fEtsCommissioning; }
    }
    #endregion    

    #region Constructors
    /// <summary>
    /// The unload flags default to false, so callers that pass only the counts report a partial
    /// unload outside ETS commissioning.
    /// </summary>
    public UnloadDevicesProgressEventArgs(int _nOverallDevices, int _nCompletedDevices, ICSDevice _csDevice, bool _fFullUnload = false, bool _fEtsCommissioning = false)
    {
      m_nOverallDevices = _nOverallDevices;
      m_nCompletedDevices = _nCompletedDevices;      
      m_csDevice = _csDevice;      
      m_fFullUnload = _fFullUnload;
      m_fEtsCommissioning = _fEtsCommissioning;
    }    
    #endregion
  }
}
