using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Signals that loading devices from the project ended; Error is null on success.
  /// </summary>
  public class LoadDaliDevicesFromEtsProjectCompleteEventArgs : EventArgs
  {
    // member fields
    private Exception m_exError;

    // properties
    public Exception Error
    {
      get { return m_exError; }
    }

    // constructors
    public LoadDaliDevicesFromEtsProjectCompleteEventArgs(Exception _exError = null)
    {
      m_exError = _exError;
    }
  }
}
