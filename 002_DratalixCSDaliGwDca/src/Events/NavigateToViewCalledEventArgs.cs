namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Asks the host to show a view; the system is null for views that do not belong to one DALI
  /// system.
  /// </summary>
  public class NavigateToViewCalledEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly EnumView m_eView;

    // properties
    public EnumView View
    {
      get { return m_eView; }
    }

    // constructors
    public NavigateToViewCalledEventArgs(EnumView _eView, EnumDaliSystem? _neDaliSystem = null) : base(_neDaliSystem)
    {
      m_eView = _eView;
    }
  }
}
