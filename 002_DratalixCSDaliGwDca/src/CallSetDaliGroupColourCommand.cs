using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallSetDaliGroupColourCommand provides ExecuteCommand and CanExecute methods to set the colour of a specified DALI group.
    /// 
    /// NOTE:
    /// 1.) The SetDaliGroupColour command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// </summary>

    public class CallSetDaliGroupColourCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup                      m_daliGroup;
        private EnumColourType                  m_eColourType;


        public CallSetDaliGroupColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliGroup)}' must not be 'null']");

            m_daliGroup = _daliGroup;
            m_eColourType = _eColourType;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallSetDaliGroupColourCommand ignores the command-parameter.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute sets the colour of the specified DALI group.
        /// 
        /// Precondition_1:
        /// The parameter specifies the colour that shall be set.
        /// 
        /// Precondition_2:
        /// Command shall not be accepted if CanExecute returns false!
        /// </summary>
        public override void Execute(object _parameter)
        {
            // Unboxing requires a boxed uint. A boxed int or a null throws an InvalidCastException
            // or a NullReferenceException.
            var dwColour = (uint) _parameter;

            // The colour type comes from the constructor, and only the colour value comes from the
            // parameter.
            GatewayFunctionsDaliSystem.SetDaliGroupColour(m_daliGroup, m_eColourType, dwColour);
        }


    }
}
