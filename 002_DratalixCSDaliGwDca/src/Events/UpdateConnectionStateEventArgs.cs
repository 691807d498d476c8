using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports the connection state of one system; the system may be null.
  /// </summary>
  public class UpdateConnectionStateEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly bool m_fIsPending;
    private readonly Exception m_exError;

    // properties
    public bool IsPending
    {
      get { return m_fIsPending; }
    }

    /// <summary>
    /// Null when no error came with the update, which handlers can treat as success or still
    /// pending.
    /// </summary>
    public Exception Error
    {
      get { return m_exError; }
    }

    // constructors
    public UpdateConnectionStateEventArgs(EnumDaliSystem? _enDaliSystem, bool _fIsPending, Exception _exError) : base(_enDaliSystem)
    {
      m_fIsPending = _fIsPending;
      m_exError = _exError;
    }
  }
}
