using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliDeviceColourAndBrightnessCommand provides ExecuteCommand and CanExecute methods to set the colour and the brightness of a specified DALI device.
    /// 
    /// NOTE:
    /// 1.) The SetDaliDeviceColourAndBrightness command shall be disabled while the GatewayFunctionsDaliSystem is already activated.
    /// </summary>

    public class CallSetDaliDeviceColourAndBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice                 m_daliRealDevice;
        private EnumColourType                  m_eColourType;


        public CallSetDaliDeviceColourAndBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice,
                                                           EnumColourType _eColourType
                                                          )
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");

            m_daliRealDevice = _daliRealDevice;
            m_eColourType = _eColourType;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliDeviceColourAndBrightnessCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the colour and the brightness of the specified DALI device.
        /// 
        /// Precondition_1:
        /// The parameter specifies the colour and the brightness that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The cast with 'as' yields null for a wrong parameter type. The next line then throws
            // a NullReferenceException rather than an InvalidCastException.
            var commandParameter = _parameter as ICommandParameterColourAndBrightness;
            var dwColour = commandParameter.Colour;
            var bBrightness = commandParameter.Brightness;

            // The colour type is fixed at construction, so only colour and brightness vary per
            // call.
            GatewayFunctionsDaliSystem.SetDaliRealDeviceColourAndBrightness(m_daliRealDevice, m_eColourType, dwColour, bBrightness);
        }


    }
}
