using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Base of the commands that call one gateway function of a DALI system. The derived command
    /// decides CanExecute and Execute.
    /// </summary>
    public abstract class CallGatewayFunctionCommandBase : Mvvm.Framework.CommandBase
    {
        private readonly IGatewayFunctionsDaliSystem m_gatewayFunctionsDaliSystem;

        /// <summary>
        /// The gateway functions of the DALI system given to the constructor.
        /// </summary>
        protected IGatewayFunctionsDaliSystem GatewayFunctionsDaliSystem
        {
            get { return m_gatewayFunctionsDaliSystem; }
        }

        protected CallGatewayFunctionCommandBase(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem)
        {
            if (_gatewayFunctions == null)         throw new ArgumentNullException($"Argument is not valid. ['{nameof(_gatewayFunctions)}' must not be 'null']");

            m_gatewayFunctionsDaliSystem = _gatewayFunctions.GetDaliSystem(_eDaliSystem);
        }
    }
}
