namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Tells whether commissioning is required for one system; the constructor never passes a null
  /// system.
  /// </summary>
  public class CommissioningRequiredChangedEventArgs : DaliSystemEventArgsBase
  {
    private readonly bool m_fIsCommissioningRequired;

    public bool IsCommissioningRequired
    {
      get { return m_fIsCommissioningRequired; }
    }

    public CommissioningRequiredChangedEventArgs(EnumDaliSystem _eDaliSystem, bool _fIsCommissioningRequired) : base(_eDaliSystem)
    {
      m_fIsCommissioningRequired = _fIsCommissioningRequired;
    }    
  }
}
