using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliDeviceBrightnessCommand provides ExecuteCommand and CanExecute methods to set the brightness of a specified DALI device.
    /// 
    /// NOTE:
    /// 1.) The SetDaliDeviceBrightness command shall be disabled while the GatewayFunctionsDaliSystem is already activated.
    /// </summary>

    public class CallSetDaliDeviceBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice                 m_daliRealDevice;



        public CallSetDaliDeviceBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");

            m_daliRealDevice = _daliRealDevice;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliDeviceBrightnessCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the brightness of the specified DALI device.
        /// 
        /// Precondition_1:
        /// The parameter specifies the brightness that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires the parameter to be a boxed byte. A null or any other type, even
            // an int, throws here.
            var bBrightness = (byte) _parameter;

            // The call is not awaited, so this command returns before the gateway has finished.
            GatewayFunctionsDaliSystem.SetDaliRealDeviceBrightness(m_daliRealDevice, bBrightness);
        }
    }
}
