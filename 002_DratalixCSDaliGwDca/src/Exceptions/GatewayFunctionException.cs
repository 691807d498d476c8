using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Wraps any error raised while a gateway function runs; the cause is the inner exception.
    /// </summary>
    public class GatewayFunctionException : Exception
    {
        public GatewayFunctionException(Exception _exInner)
            : base(string.Format("Gateway function failed: {0}", _exInner != null ? _exInner.Message : string.Empty), _exInner)
        {
        }
    }
}
