using System;

using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSwitchDaliDeviceCommand provides ExecuteCommand and CanExecute methods to switch the DALI device.
    /// The parameter determines, whether the device shall be switched on or whether it shall be switched off.
    /// 
    /// NOTE:
    /// 1.) The SwitchDaliDevice command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSwitchDaliDeviceCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice                 m_daliRealDevice;
        private EnumSwitch                      m_eSwitch;
        
        public CallSwitchDaliDeviceCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)              throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");

            m_daliRealDevice = _daliRealDevice;
            m_eSwitch = _eSwitch;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSwitchDaliDeviceCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute switches the device on or off.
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
            // be a boxed EnumSwitch, otherwise the cast throws.
            var eSwitch = m_eSwitch;
            if (_parameter != null) eSwitch = (EnumSwitch) _parameter;
            // The call is not awaited, so the command returns before the gateway has finished.
            GatewayFunctionsDaliSystem.SwitchDaliRealDevice(m_daliRealDevice, eSwitch);
        }


    }
}
