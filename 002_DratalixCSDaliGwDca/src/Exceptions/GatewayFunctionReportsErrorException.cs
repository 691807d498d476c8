using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the gateway reports the error state for a function it was running.
    /// </summary>
    public class GatewayFunctionReportsErrorException : Exception
    {
        public GatewayFunctionReportsErrorException(int _nErrorId, int _nErrorReason, string _sMessage)
            : base(string.Format("{0} [Error id: {1}; Reason: {2}]", _sMessage, _nErrorId, _nErrorReason))
        {
        }
    }
}
