using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The Command-class DeAssignRealFromVirtualCommand provides functionality to de-assign the real DALI devices from virtual DALI devices.
    /// In case of success the Command-class fires the event 'CommandExecuted'.
    /// </summary>

    public class DeAssignRealFromVirtualCommand: Mvvm.Framework.CommandBase
    {
        private IDaliAssignmentManager             m_daliAssignmentManager;



        /// <summary>
        /// Occurs ones after this command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;






        public DeAssignRealFromVirtualCommand(IDaliAssignmentManager _daliAssignmentManager)
        {
            // Fails fast so that CanExecute and Execute can use the manager without null checks.
            if (_daliAssignmentManager == null)            throw new ArgumentNullException();

            m_daliAssignmentManager = _daliAssignmentManager;

        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// DeAssignRealFromVirtualCommand ignores the command-parameter because it only depends on
        /// the actual selection state of the GUI-ListControl.
        /// </summary>

        public override bool CanExecute(object _parameter)
        {
            // Enablement depends only on the selection held by the manager, never on the
            // parameter.
            return m_daliAssignmentManager.CanDeAssignSelectedDevices();
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute shall execute the command.
        /// 
        /// DeAssignRealFromVirtualCommand ignores the command-parameter.
        /// In case of success it will do:
        /// - fire event 'CommandExecuted'
        /// 
        /// </summary>
        public override void Execute(object _parameter)
        {
            // The event fires only when de-assignment reports success. A false result is silent.
            if (m_daliAssignmentManager.DeAssignSelectedDevices())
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
