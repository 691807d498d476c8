namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// The constructor takes a non-nullable system, so the base value is always set here.
  /// </summary>
  public class UseProjectedNameChangedEventArgs : DaliSystemEventArgsBase
  {
    private readonly bool m_fUseProjectedName;

    /// <summary>
    /// Hides the nullable base property; reading .Value is safe only because this constructor
    /// always supplies a system.
    /// </summary>
    public EnumDaliSystem DaliSystem
    {
      get { return base.DaliSystem.Value; }
    }

    public bool UseProjectedName
    {
      get { return m_fUseProjectedName; }
    }

    public UseProjectedNameChangedEventArgs(EnumDaliSystem _eDaliSystem, bool _fUseProjectedName) : base(_eDaliSystem)
    {
      m_fUseProjectedName = _fUseProjectedName;
    }    
  }
}
