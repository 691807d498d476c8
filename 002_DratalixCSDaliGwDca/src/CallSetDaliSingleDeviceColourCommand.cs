using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliSingleDeviceColourCommand provides ExecuteCommand and CanExecute methods to set the colour of a specified DALI single device.
    /// 
    /// NOTE:
    /// 1.) The SetDaliSingleDeviceColour command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSetDaliSingleDeviceColourCommand : CallGatewayFunctionCommandBase
    {
        private IDaliSingleDevice               m_daliSingleDevice;
        private EnumColourType                  m_eColourType;


        public CallSetDaliSingleDeviceColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice,
                                                    EnumColourType _eColourType
                                                   )
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliSingleDevice)}' must not be 'null']");

            m_daliSingleDevice = _daliSingleDevice;
            m_eColourType = _eColourType;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliSingleDeviceColourCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the colour of the specified DALI single device.
        /// 
        /// Precondition_1:
        /// The parameter specifies the colour that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires a boxed uint. A boxed int with the same value still throws an
            // InvalidCastException.
            var dwColour = (uint) _parameter;

            // The colour type comes from the constructor, and only the colour value comes from the
            // parameter.
            GatewayFunctionsDaliSystem.SetDaliSingleDeviceColour(m_daliSingleDevice, m_eColourType, dwColour);
        }


    }
}
