using System;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The AssignRealSensorInstanceToContainerAction provides ExecuteCommand and CanExecuteCommand methods to assign the selected real sensor instance to the selected sensor container.
    /// </summary>

    public class AssignRealSensorInstanceToContainerAction: CommandBase
    {
        private AssignRealSensorInstanceToContainerCommand     m_commandAssignRealSensorInstanceToContainer;

        /// <summary>
        /// OCCURRENCE:
        /// Occurs ones after the command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;




        /// <summary>
        /// The inner command performs the null check on the manager.
        /// </summary>
        public AssignRealSensorInstanceToContainerAction(IDaliSensorAssignmentManager _daliSensorAssignmentManager)
        {
            m_commandAssignRealSensorInstanceToContainer = new AssignRealSensorInstanceToContainerCommand(_daliSensorAssignmentManager);
            // The inner command's event is re-raised with this action as the sender.
            m_commandAssignRealSensorInstanceToContainer.CommandExecuted += OnCommandExecuted;
        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// AssignRealSensorInstanceToContainerAction ignores the command-parameter because it only depends on
        /// the actual selection state of the GUI-ListControl.
        /// </summary>
        public override bool CanExecute(object _parameter)
        {
            // Delegates to the inner command, so enablement follows the sensor manager's selection
            // state.
            return m_commandAssignRealSensorInstanceToContainer.CanExecute(_parameter);
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute shall execute the command.
        /// 
        /// AssignRealSensorInstanceToContainerAction ignores the command-parameter.
        /// In case of success it will do:
        /// - fire event 'CommandExecuted'
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The event is only fired back through OnCommandExecuted when the assignment succeeds.
            m_commandAssignRealSensorInstanceToContainer.Execute(_parameter);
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
