using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallLearnDaliSceneCommand provides ExecuteCommand and CanExecute methods to call the 'Learn Dali Scene' gateway function.
    /// 
    /// </summary>

    public class CallLearnDaliSceneCommand : CallGatewayFunctionCommandBase
    {
        private IDaliScene              m_daliScene;

        public CallLearnDaliSceneCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliScene _daliScene)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliScene == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliScene)}' must not be 'null']");

            m_daliScene = _daliScene;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallLearnDaliSceneCommand ignores the command-parameter.
        /// </summary>
        public override bool CanExecute(object _parameter)
        {
            // Learning is blocked while another gateway function call is active.
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute learns the DALI scene.
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The call is not awaited, so the command returns before learning has finished and
            // reports no result.
            GatewayFunctionsDaliSystem.LearnDaliScene(m_daliScene);
        }


    }
}
