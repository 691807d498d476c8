using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Signals that loading sensors from the project ended; Error is null on success.
  /// </summary>
  public class LoadDaliSensorsFromEtsProjectCompleteEventArgs : EventArgs
  {
    // member fields
    private Exception m_exError;

    // properties
    public Exception Error
    {
      get { return m_exError; }
    }

    // constructors
    public LoadDaliSensorsFromEtsProjectCompleteEventArgs(Exception _exError = null)
    {
      m_exError = _exError;
    }
  }
}
