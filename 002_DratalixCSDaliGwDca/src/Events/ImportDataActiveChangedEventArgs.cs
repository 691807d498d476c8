using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Tells whether a data import is running. A handler may set Handled once it has acted on the
  /// event.
  /// </summary>
  public class ImportDataActiveChangedEventArgs : EventArgs
  {
    // member fields
    private readonly bool m_fIsActive;

    // properties
    public bool IsActive
    {
      get { return m_fIsActive; }
    }

    public bool Handled { get; set; }

    // constructors
    public ImportDataActiveChangedEventArgs(bool _fIsActive)
    {
      m_fIsActive = _fIsActive;
    }
  }
}
