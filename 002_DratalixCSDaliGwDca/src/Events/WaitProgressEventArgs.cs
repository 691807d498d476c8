using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports the seconds left to wait during an activation countdown.
  /// </summary>
  public class WaitProgressEventArgs : EventArgs
  {
    // member fields
    private readonly int m_nRemainingTimeToWaitInSeconds;

    // properties
    public int RemainingTimeToWaitInSeconds
    {
      get { return m_nRemainingTimeToWaitInSeconds; }
    }

    // constructors
    public WaitProgressEventArgs(int _nRemainingActivationDurationInSeconds)
    {
      m_nRemainingTimeToWaitInSeconds = _nRemainingActivationDurationInSeconds;
    }
  }
}
