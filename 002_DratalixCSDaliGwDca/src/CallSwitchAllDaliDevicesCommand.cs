using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSwitchAllDaliDevicesCommand provides ExecuteCommand and CanExecute methods to switch all DALI devices.
    /// The switch state given to the constructor determines, whether the devices shall be switched on or whether they shall be switched off.
    /// 
    /// NOTE:
    /// 1.) The SwitchAllDaliDevices command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSwitchAllDaliDevicesCommand : CallGatewayFunctionCommandBase
    {
        private EnumSwitch                      m_eSwitch;

        /// <summary>
        /// No reference argument needs a null check here, because the command acts on all devices.
        /// </summary>
        public CallSwitchAllDaliDevicesCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            m_eSwitch = _eSwitch;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSwitchAllDaliDevicesCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute switches the devices on or off.
        /// 
        /// Precondition_1_:
        /// The command-parameter is ignored; the switch state given to the constructor is set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The command-parameter is never read, so one instance always switches in the same
            // direction.
            GatewayFunctionsDaliSystem.SwitchAllDaliRealDevices(m_eSwitch);
        }


    }
}
