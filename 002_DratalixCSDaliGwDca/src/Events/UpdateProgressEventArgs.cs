using System;

namespace Dratalix.CS.DaliGwDca.Events {
  /// <summary>
  /// Reports progress while devices are updated one by one.
  /// </summary>
  public class UpdateProgressEventArgs : EventArgs
  {
    #region Member fields
    private readonly int m_nOverallDevices;
    private readonly int m_nCompletedDevices;
    private readonly ICSDevice m_csDevice;
    private readonly bool m_fEtsCommissioning;
    #endregion    

    #region Properties
    public int OverallDevices
    {
      get { return m_nOverallDevices; }
    }

    /// <summary>
    /// Nothing checks it against OverallDevices; divide only after testing OverallDevices for zero.
    /// </summary>
    public int CompletedDevices
    {
      get { return m_nCompletedDevices; }
    }

    public ICSDevice Device
    {
      get { return m_csDevice; }
    }    

    public bool EtsCommissioning
    {
      get { return m_fEtsCommissioning; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// EtsCommissioning defaults to false when only counts and device are given.
    /// </summary>
    public UpdateProgressEventArgs(int _nOverallDevices, int _nCompletedDevices, ICSDevice _csDevice, bool _fEtsCommissioning = false)
    {
      m_nOverallDevices = _nOverallDevices;
      m_nCompletedDevices = _nCompletedDevices;      
      m_csDevice = _csDevice;
      m_fEtsCommissioning = _fEtsCommissioning;
    }
    #endregion
  }
}
