using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliGroupBrightnessCommand provides ExecuteCommand and CanExecute methods to set the brightness of a specified DALI group.
    /// 
    /// NOTE:
    /// 1.) The SetDaliGroupBrightness command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSetDaliGroupBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup                      m_daliGroup;


        public CallSetDaliGroupBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliGroup)}' must not be 'null']");

            m_daliGroup = _daliGroup;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliGroupBrightnessCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the brightness of the specified DALI group.
        /// 
        /// Precondition_1:
        /// The parameter specifies the brightness that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires a boxed byte. A binding that supplies an int or a double throws an
            // InvalidCastException.
            var bBrightness = (byte) _parameter;

            // The command is fire-and-forget: no result is checked and no message box is shown.
            GatewayFunctionsDaliSystem.SetDaliGroupBrightness(m_daliGroup, bBrightness);
        }


    }
}
