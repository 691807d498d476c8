using System;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The DeAssignAction provides ExecuteCommand and CanExecuteCommand methods to de-assign the selected real devices from their selected virtual devices. 
    /// </summary>

    public class DeAssignRealFromVirtualAction: CommandBase
    {
        private DeAssignRealFromVirtualCommand     m_commandDeAssignRealFromVirtual;

        /// <summary>
        /// OCCURRENCE:
        /// Occurs ones after the command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;




        /// <summary>
        /// The inner command performs the null check on the manager.
        /// </summary>
        public DeAssignRealFromVirtualAction(IDaliAssignmentManager _daliAssignmentManager)
        {
            m_commandDeAssignRealFromVirtual = new DeAssignRealFromVirtualCommand(_daliAssignmentManager);
            // The inner command's event is re-raised with this action as the sender, so listeners
            // of this action see themselves as the source.
            m_commandDeAssignRealFromVirtual.CommandExecuted += OnCommandExecuted;
        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// DeAssignRealFromVirtualAction ignores the command-parameter because it only depends on
        /// the actual selection state of the GUI-ListControl.
        /// </summary>
        public override bool CanExecute(object _parameter)
        {
            // Delegates to the inner command, so enablement follows the assignment manager's
            // selection state.
            return m_commandDeAssignRealFromVirtual.CanExecute(_parameter);
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute shall execute the command.
        /// 
        /// DeAssignRealFromVirtualAction ignores the command-parameter.
        /// In case of success it will do:
        /// - fire event 'CommandExecuted'
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The event is only fired back through OnCommandExecuted when the inner command
            // succeeds.
            m_commandDeAssignRealFromVirtual.Execute(_parameter);
        }


        private void OnCommandExecuted(object sender, EventArgs e)
        {
            FireEventCommandExecuted();
        }

        /// <summary>
        /// Fires the event CommandExecuted
        /// </summary>
        public void FireEventCommandExecuted()
        {
            EventArgs args = new EventArgs();
            CommandExecuted?.Invoke(this, args);
        }

    }
}
