using System;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The Command-class DeAssignRealSensorInstanceFromContainerCommand provides functionality to de-assign the real sensor instances from the selected sensor channel or container.
    /// In case of success the Command-class fires the event 'CommandExecuted'.
    /// </summary>

    public class DeAssignRealSensorInstanceFromContainerCommand: CommandBase
    {
        private IDaliSensorAssignmentManager    m_daliSensorAssignmentManager;



        /// <summary>
        /// Occurs ones after this command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;






        public DeAssignRealSensorInstanceFromContainerCommand(IDaliSensorAssignmentManager _daliSensorAssignmentManager)
        {
            // Fails fast so that CanExecute and Execute can use the manager without null checks.
            if (_daliSensorAssignmentManager == null)            throw new ArgumentNullException();

            m_daliSensorAssignmentManager = _daliSensorAssignmentManager;

        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// DeAssignRealSensorInstanceFromContainerCommand ignores the command-parameter because it only depends on
        /// the actual selection state of the GUI-ListControl.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            // Enablement depends only on the manager's current selection, never on the parameter.
            return m_daliSensorAssignmentManager.CanDeAssignSelectedBaseSensor();
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute shall execute the command.
        /// 
        /// DeAssignRealSensorInstanceFromContainerCommand ignores the command-parameter.
        /// In case of success it will do:
        /// - fire event 'CommandExecuted'
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The event fires only when the de-assignment reports success. A false result is silent.
            if (m_daliSensorAssignmentManager.DeAssignSelectedBaseSensor())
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
