using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries the name of an ETS programming flag and its new value.
  /// </summary>
  public class EtsProgFlagChangedEventArgs : EventArgs
  {
    // member fields
    private readonly string m_sName;
    private readonly bool m_fValue;

    // properties
    public string Name
    {
      get { return m_sName; }
    }

    public bool Value
    {
      get { return m_fValue; }
    }

    // constructors
    public EtsProgFlagChangedEventArgs(string _sName, bool _fValue)
    {
      m_sName = _sName;
      m_fValue = _fValue;
    }
  }
}
