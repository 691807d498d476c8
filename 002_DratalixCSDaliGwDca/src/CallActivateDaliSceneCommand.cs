using System;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallActivateDaliSceneCommand provides ExecuteCommand and CanExecute methods to call the 'Activate Dali Scene' gateway function.
    /// 
    /// </summary>

    public class CallActivateDaliSceneCommand : CallGatewayFunctionCommandBase
    {
        private IDaliScene              m_daliScene;

        public CallActivateDaliSceneCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliScene _daliScene)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliScene == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliScene)}' must not be 'null']");

            m_daliScene = _daliScene;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallActivateDaliSceneCommand ignores the command-parameter.
        /// </summary>
        public override bool CanExecute(object _parameter)
        {
            // Scene commands use the same busy-state gate as the other gateway commands.
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute activates the DALI scene.
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The call is not awaited, so the command returns before the scene is activated and
            // reports no result.
            GatewayFunctionsDaliSystem.ActivateDaliScene(m_daliScene);
        }


    }
}
