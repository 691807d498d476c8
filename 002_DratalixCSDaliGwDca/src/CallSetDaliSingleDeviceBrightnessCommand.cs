using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliSingleDeviceBrightnessCommand provides ExecuteCommand and CanExecute methods to set the brightness of a specified DALI single device.
    /// 
    /// NOTE:
    /// 1.) The SetDaliSingleDeviceBrightness command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSetDaliSingleDeviceBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliSingleDevice                   m_daliSingleDevice;


        public CallSetDaliSingleDeviceBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliSingleDevice)}' must not be 'null']");

            m_daliSingleDevice = _daliSingleDevice;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliSingleDeviceBrightnessCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the brightness of the specified DALI single device.
        /// 
        /// Precondition_1:
        /// The parameter specifies the brightness that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires a boxed byte. A null or any other numeric type throws here.
            var bBrightness = (byte) _parameter;

            // The command is fire-and-forget: no result is checked and no event is fired.
            GatewayFunctionsDaliSystem.SetDaliSingleDeviceBrightness(m_daliSingleDevice, bBrightness);
        }


    }
}
