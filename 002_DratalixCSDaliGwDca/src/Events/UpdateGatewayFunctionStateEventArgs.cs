using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports a gateway function error for one system, which may be null.
  /// </summary>
  public class UpdateGatewayFunctionStateEventArgs : DaliSystemEventArgsBase
  {
    // member fields
    private readonly GatewayFunctionException m_exFuncError;

    // properties
    public GatewayFunctionException FuncError
    {
      // Holds the exception passed in and can be null.
      get { return m_exFuncError; }
    }

    // constructors
    public UpdateGatewayFunctionStateEventArgs(EnumDaliSystem? _enDaliSystem, GatewayFunctionException _exFuncError) : base(_enDaliSystem)
    {
      m_exFuncError = _exFuncError;
    }
  }
}
