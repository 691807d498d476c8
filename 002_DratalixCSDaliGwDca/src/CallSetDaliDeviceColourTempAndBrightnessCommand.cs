using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliDeviceColourTempAndBrightnessCommand provides ExecuteCommand and CanExecute methods to set the colour temperature and the brightness of a specified DALI device.
    /// 
    /// NOTE:
    /// 1.) The SetDaliDeviceColourTempAndBrightness command shall be disabled while the GatewayFunctionsDaliSystem is already activated.
    /// </summary>

    public class CallSetDaliDeviceColourTempAndBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice                 m_daliRealDevice;


        public CallSetDaliDeviceColourTempAndBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");

            m_daliRealDevice = _daliRealDevice;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliDeviceColourTempAndBrightnessCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the colour temperature and the brightness of the specified DALI device.
        /// 
        /// Precondition_1:
        /// The parameter specifies the colour temperature and the brightness that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The cast with 'as' yields null for a wrong parameter type. Reading ColourTemp then
            // throws a NullReferenceException.
            var commandParameter = _parameter as ICommandParameterColourTempAndBrightness;
            var wColourTemp = commandParameter.ColourTemp;
            var bBrightness = commandParameter.Brightness;

            // The brightness is passed together with the colour temperature in a single gateway
            // call.
            GatewayFunctionsDaliSystem.SetDaliRealDeviceColourTempAndBrightness(m_daliRealDevice, wColourTemp, bBrightness);
        }


    }
}
