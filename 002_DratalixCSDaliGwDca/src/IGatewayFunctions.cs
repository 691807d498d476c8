using System;
using System.Threading.Tasks;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The gateway functions of the device: one function object per DALI system, whose events are
    /// also raised here.
    /// </summary>
    public interface IGatewayFunctions : IDisposable, ICanFireDebugMsgEvent
    {
        // Events
        event EventHandler<FunctionCallIsActiveChangedEventArgs> FunctionCallIsActiveChanged;
        event EventHandler<FunctionSequenceIsActiveChangedEventArgs> FunctionSequenceIsActiveChanged;
        event EventHandler<UpdateConnectionStateEventArgs> UpdateConnectionState;
        event EventHandler<UpdateGatewayFunctionStateEventArgs> UpdateGatewayFunctionState;

        // Methods
        /// <summary>
        /// Throws InvalidEnumArgumentException for a value that names no DALI system.
        /// </summary>
        IGatewayFunctionsDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem);
        Task<CallGatewayFunctionErrors> TryToConnectGateway();
    }
}
