namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Tells that a sequence of gateway function calls started or ended. FunctionType and FunctionId name the function;
  /// the system is null for functions of the gateway as a whole.
  /// </summary>
  public class FunctionSequenceIsActiveChangedEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly int m_nFunctionType;
    private readonly int m_nFunctionId;
    private readonly bool m_fIsActive;

    // properties
    public int FunctionType
    {
      get { return m_nFunctionType; }
    }

    public int FunctionId
    {
      get { return m_nFunctionId; }
    }

    public bool IsActive
    {
      get { return m_fIsActive; }
    }

    // constructors
    public FunctionSequenceIsActiveChangedEventArgs(EnumDaliSystem? _neDaliSystem, int _nFunctionType, int _nFunctionId, bool _fIsActive) : base(_neDaliSystem)
    {
      m_nFunctionType = _nFunctionType;
      m_nFunctionId = _nFunctionId;
      m_fIsActive = _fIsActive;
    }
  }
}
