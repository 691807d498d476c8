using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries one debug message as a format string and its arguments, the same pair the
  /// ShowDebugMsg methods take.
  /// </summary>
  public class DebugMessageEventArgs : EventArgs
  {
    // member fields
    private readonly string m_sFormat;
    private readonly object[] m_obj;

    // properties
    public string Format
    {
      get { return m_sFormat; }
    }

    public object[] Obj
    {
      get { return m_obj; }
    }

    // constructors
    public DebugMessageEventArgs(string _sFormat, params object[] _obj)
    {
      m_sFormat = _sFormat;
      m_obj = _obj;
    }
  }
}
