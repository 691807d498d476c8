using System;

using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSwitchDaliGroupCommand provides ExecuteCommand and CanExecute methods to switch the DALI group.
    /// The parameter determines, whether the group shall be switched on or whether it shall be switched off.
    /// 
    /// NOTE:
    /// 1.) The SwitchDaliGroup command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSwitchDaliGroupCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup                      m_daliGroup;
        private EnumSwitch                      m_eSwitch;
        
        public CallSwitchDaliGroupCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)              throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliGroup)}' must not be 'null']");

            m_daliGroup = _daliGroup;
            m_eSwitch = _eSwitch;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSwitchDaliGroupCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute switches the dali group on or off.
        /// 
        /// Precondition_1:
        /// The parameter bSwitchState specifies the SwitchState that shall be set.
        /// If parameter is null then the switch state given to the constructor is taken.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The constructor's state is the default. A non-null parameter overrides it and must
            // be a boxed EnumSwitch or its underlying type, otherwise the cast throws.
            var eSwitch = m_eSwitch;
            if (_parameter != null) eSwitch = (EnumSwitch) _parameter;

            // The call is not awaited, so the command returns before the gateway has finished.
            GatewayFunctionsDaliSystem.SwitchDaliGroup(m_daliGroup, eSwitch);
        }


    }
}
