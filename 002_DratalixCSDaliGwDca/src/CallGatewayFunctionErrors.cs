using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The outcome of one gateway function call: the error of the function itself and the error of
    /// the connection, each null when there was none.
    /// </summary>
    public class CallGatewayFunctionErrors
    {
        private readonly GatewayFunctionException m_exFuncError;
        private readonly Exception m_exConnectionError;

        public GatewayFunctionException FuncError
        {
            get { return m_exFuncError; }
        }

        public Exception ConnectionError
        {
            get { return m_exConnectionError; }
        }

        public bool HasError
        {
            get { return m_exFuncError != null || m_exConnectionError != null; }
        }

        /// <summary>
        /// True when the call had neither error.
        /// </summary>
        public bool Success
        {
            get { return !HasError; }
        }

        public CallGatewayFunctionErrors(GatewayFunctionException _exFuncError, Exception _exConnectionError)
        {
            m_exFuncError = _exFuncError;
            m_exConnectionError = _exConnectionError;
        }
    }
}
