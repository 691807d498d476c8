using System;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The Command-class AssignRealSensorInstanceToContainerCommand provides functionality to assign the selected real sensor instance to the selected sensor container.
    /// In case of success the Command-class fires the event 'CommandExecuted'.
    /// </summary>

    public class AssignRealSensorInstanceToContainerCommand: CommandBase
    {
        private IDaliSensorAssignmentManager    m_daliSensorAssignmentManager;



        /// <summary>
        /// Occurs ones after this command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;






        public AssignRealSensorInstanceToContainerCommand(IDaliSensorAssignmentManager _daliSensorAssignmentManager)
        {
            // Fails fast so that CanExecute and Execute can use the manager without null checks.
            if (_daliSensorAssignmentManager == null)            throw new ArgumentNullException();

            m_daliSensorAssignmentManager = _daliSensorAssignmentManager;

        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// AssignRealSensorInstanceToContainerCommand ignores the command-parameter because it only depends on
        /// the actual selection state of the GUI-ListControl.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            // Enablement depends only on the manager's current selection, never on the parameter.
            return m_daliSensorAssignmentManager.CanAssignSelectedSensorInstance();
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute shall execute the command.
        /// 
        /// AssignRealSensorInstanceToContainerCommand ignores the command-parameter.
        /// In case of success it will do:
        /// - fire event 'CommandExecuted'
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The event fires only when the assignment reports success. A false result is silent.
            if (m_daliSensorAssignmentManager.AssignSelectedSensorInstance())
            {
                FireEventCommandExecuted();
            }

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
