using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliSingleDeviceColourTempCommand provides ExecuteCommand and CanExecute methods to set the colour temperature of a specified DALI single device.
    /// 
    /// NOTE:
    /// 1.) The SetDaliSingleDeviceColourTempCommand command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSetDaliSingleDeviceColourTempCommand : CallGatewayFunctionCommandBase
    {
        private IDaliSingleDevice                   m_daliSingleDevice;


        public CallSetDaliSingleDeviceColourTempCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliSingleDevice)}' must not be 'null']");

            m_daliSingleDevice = _daliSingleDevice;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliSingleDeviceColourTempCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the colour temperature of the specified DALI single device.
        /// 
        /// Precondition_1:
        /// The parameter specifies the colour temperature that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires a boxed ushort. A null or any other type throws here.
            var wColour = (ushort) _parameter;

            // The call is not awaited, so this command returns before the gateway has finished.
            GatewayFunctionsDaliSystem.SetDaliSingleDeviceColourTemp(m_daliSingleDevice, wColour);
        }


    }
}
