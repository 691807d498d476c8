using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Lets a caller that runs gateway work of its own (e.g. a search through a worker) publish
    /// the connection state and the function error on a gateway functions object, as its own
    /// calls do.
    /// </summary>
    public interface IGatewayFunctionsBase
    {
        void FireEventUpdateConnectionState(bool _fIsPending, Exception _exError);
        void FireEventUpdateGatewayFunctionState(GatewayFunctionException _exFuncError);
    }
}
