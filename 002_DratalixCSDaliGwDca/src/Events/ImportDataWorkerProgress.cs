using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports import progress channel by channel.
  /// </summary>
  public class ImportDataWorkerProgress : EventArgs
  {
    #region Member fields
    private int m_nNumberOfAllChannels;
    private int m_nNumberOfActualChannel;
    #endregion    

    #region Properties
    public int NumberOfAllChannels
    {
      get { return m_nNumberOfAllChannels; }
    }

    /// <summary>
    /// Current channel position; together with NumberOfAllChannels it gives progress, e.g. 5 of 20
    /// is 25 percent once the total is not zero.
    /// </summary>
    public int NumberOfActualChannel
    {
      get { return m_nNumberOfActualChannel; }
    }
    #endregion

    #region Constructors
    public ImportDataWorkerProgress(int _nNumberOfAllChannels, int _nNumberOfActualChannel) : base()
    {
      m_nNumberOfAllChannels = _nNumberOfAllChannels;
      m_nNumberOfActualChannel = _nNumberOfActualChannel;
    }
    #endregion
  }
}
