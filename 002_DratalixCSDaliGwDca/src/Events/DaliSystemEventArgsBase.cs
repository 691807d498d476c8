using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Base of the event data that belongs to one DALI system; the system is null when the event
  /// concerns the gateway as a whole.
  /// </summary>
  public abstract class DaliSystemEventArgsBase : EventArgs
  {
    // member fields
    private readonly EnumDaliSystem? m_neDaliSystem;

    // properties
    public EnumDaliSystem? DaliSystem
    {
      get { return m_neDaliSystem; }
    }

    // constructors
    protected DaliSystemEventArgsBase(EnumDaliSystem? _neDaliSystem)
    {
      m_neDaliSystem = _neDaliSystem;
    }
  }
}
