using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliGroupColourTempCommand provides ExecuteCommand and CanExecute methods to set the colour temperature of a specified DALI group.
    /// 
    /// NOTE:
    /// 1.) The SetDaliGroupColourTemp command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSetDaliGroupColourTempCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup                      m_daliGroup;


        public CallSetDaliGroupColourTempCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliGroup)}' must not be 'null']");

            m_daliGroup = _daliGroup;
        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliGroupColourTempCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the colour temperature of the specified DALI group.
        /// 
        /// Precondition_1:
        /// The parameter specifies the colour temperature that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires a boxed ushort. A colour temperature passed as an int throws here.
            var wColour = (ushort) _parameter;

            // The call is not awaited, so the command returns before the gateway has finished.
            GatewayFunctionsDaliSystem.SetDaliGroupColourTemp(m_daliGroup, wColour);
        }


    }
}
