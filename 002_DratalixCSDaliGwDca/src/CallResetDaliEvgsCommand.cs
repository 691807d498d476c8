using System;
using System.Threading.Tasks;

using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallResetDaliEvgsCommand provides ExecuteCommand and CanExecuteCommand methods to reset the DALI-EVGs.
    /// 
    /// NOTE:
    /// 1.) The ResetDaliEvgs command shall be disabled while the GatewayFunctionsDaliSystem is already activated. It will be up
    /// to the user of that function to avoid the 'race condition scenario' for this call of the gateway function.
    /// 2.) MessageBoxes shall be used for alerting user about some error case and about successful execution.
    /// 3.) If the resetting of the DALI-EVGs was successful the local assignment data and the real hardware devices shall be removed. 
    /// I.e. all DaliRealDevices with their child-objects shall be removed from the database.
    /// </summary>

    public class CallResetDaliEvgsCommand: CallGatewayFunctionCommandBase
    {
        private IDatabaseManager            m_databaseManager;
        private IDaliAssignmentManager      m_assignmentManager;
        private IDaliRealDeviceManager      m_realDeviceManager;


        /// <summary>
        /// OCCURRENCE:
        /// Occurs ones after the command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;



        public CallResetDaliEvgsCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, 
                                        IDaliAssignmentManager _assignmentManager, IDaliRealDeviceManager _realDeviceManager
                                       )
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_databaseManager == null)              throw new ArgumentNullException($"Argument is not valid. ['{nameof(_databaseManager)}' must not be 'null']");
            if (_assignmentManager == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_assignmentManager)}' must not be 'null']");
            if (_realDeviceManager == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDeviceManager)}' must not be 'null']");

            m_databaseManager = _databaseManager;
            m_assignmentManager = _assignmentManager;
            m_realDeviceManager = _realDeviceManager;

        }


        /// <summary>
        /// FUNCTIONALITY:
        /// CanExecute shall indicate when this command could be executed. 
        /// CallResetDaliEvgsCommand ignores the command-parameter.
        /// </summary>
        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// Only writes the id to the database after the gateway accepted it. On error the database
        /// keeps its old id and the error is handed back to the caller.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> CreateAndWriteProjectDeviceIdToGatewayAndDatabase()
        {
            var lProjectDeviceId = CSInterfaceObjectDaliSystem.GenerateProjectDeviceId();

            var errorInfo = await GatewayFunctionsDaliSystem.SetProjectDeviceId(lProjectDeviceId);
            if (!errorInfo.HasError)
            {
                // write project id to database in case of success
                WriteProjectDeviceIdToDatabase(lProjectDeviceId);
            }

            return errorInfo;
        }

        /// <summary>
        /// FUNCTIONALITY:
        /// The method Execute shall execute the command.
        /// 
        /// CallResetDaliEvgsCommand ignores the command-parameter.
        /// In case of success it will do:
        /// - fire event 'CommandExecuted'
        /// - show MessageBoxInfo
        /// 
        /// In case of error it will do:
        /// - show MessageBoxError
        /// 
        /// </summary>
        public override async void Execute(object _parameter)
        {
            // The whole reset runs only after the user confirms the first warning. Answering No
            // leaves the gateway and the database untouched and shows no further message box.
            if (ShowMessageBoxWarning() == MessageBoxResult.Yes)
            {
                // Show another warning message box if there is another gateway with the same ProjectDeviceId that is still active. 
                // I.e. if it is still assigned to another ETS-project that is running.
                // In case of connection error or in case of invalid project device id ( = ProjectDeviceId is still available in related ETS-project) 
                // which is yet assigned to another project we need to ask user whether the reset should be executed.
                var fDoReset = true;

                var parameterDaliSystem = m_databaseManager.DeviceParameters.GetDaliSystem(GatewayFunctionsDaliSystem.DaliSystem);
                var lProjectDeviceId = parameterDaliSystem.ProjectDeviceId;

                bool fConnectionError = false;

                // The stored ProjectDeviceId is checked against the gateway before resetting. Any
                // error first blocks the reset and counts as a connection error.
                var errorInfo = await GatewayFunctionsDaliSystem.CheckProjectDeviceIds(lProjectDeviceId);
                if (errorInfo.HasError)
                {
                    fConnectionError = true;
                    fDoReset = false;
                    // connection error found
                    if (errorInfo.ConnectionError != null)
                    {
                        // An InvalidProjectDeviceIdException is the one error the user may
                        // override. It clears the connection-error flag, so declining here shows
                        // no failure box.
                        if (errorInfo.ConnectionError is InvalidProjectDeviceIdException)
                        {
                            fConnectionError = false;
                            // invalid project id found
                            if (ShowMessageBoxWarningInvalidProjectDeviceId() == MessageBoxResult.Yes)
                            {
                                fDoReset = true;
                            }
                        }
                    }
                }

                bool fResetSuccessful = false;

                // Execute reset
                // => no connection error && user's decision
                if (!fConnectionError && fDoReset)
                {
                    // Local assignment data is only removed after the gateway reports a successful
                    // reset. If the reset fails, the database still matches the old hardware
                    // state.
                    var fSuccess = (await GatewayFunctionsDaliSystem.ResetDaliEvgs()).Success;
                    if (fSuccess)
                    {
                        // Devices are de-assigned before the real devices are removed, so no
                        // assignment is left pointing at a removed device.
                        m_assignmentManager.DeAssignAllDevices();
                        m_realDeviceManager.RemoveAllDaliRealDevices();
                        m_realDeviceManager.CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();
                        parameterDaliSystem.DaliCommissioning.ResetDevicesToDefault();

                        // A fresh project device id is generated and written after the local
                        // cleanup. If this write fails, the cleanup has already happened but the
                        // command reports failure.
                        errorInfo = await CreateAndWriteProjectDeviceIdToGatewayAndDatabase();

                        if (!errorInfo.HasError)
                        {
                            // reset was successful
                            fResetSuccessful = true;
                            ShowMessageBoxSuccess();

                            FireEventCommandExecuted();
                        }
                    }
                }

                // A failure box is shown on a connection error, or when a reset was attempted or
                // confirmed but did not complete. It is not shown when the user declined the
                // invalid-id warning.
                if (fConnectionError || (fDoReset && !fResetSuccessful))
                    ShowMessageBoxFailure();
            }

        }


        private MessageBoxResult ShowMessageBoxFailure()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionError, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliEvgsFailure, sCaption, string.Empty, MessageBoxButton.OK,
                                     MessageBoxImage.Error);
        }

        private MessageBoxResult ShowMessageBoxSuccess()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionInfo, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliEvgsSuccess, sCaption, string.Empty, MessageBoxButton.OK,
                                     MessageBoxImage.Information);
        }

        private MessageBoxResult ShowMessageBoxWarning()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionQuestion, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliEvgsWarningDoProceed, sCaption, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        private MessageBoxResult ShowMessageBoxWarningInvalidProjectDeviceId()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionQuestion, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliEvgsWarningInvalidProjectDeviceIdDoProceed, sCaption, string.Empty, MessageBoxButton.YesNo, 
                                     MessageBoxImage.Question);
        }

        /// <summary>
        /// Fires the event CommandExecuted
        /// </summary>
        public void FireEventCommandExecuted()
        {
            EventArgs args = new EventArgs();
            CommandExecuted?.Invoke(this, args);
        }

        /// <summary>
        /// Write DaliSystemProjectDeviceId to database
        /// </summary>
        /// <param name="_lProjectDeviceId">ProjectDeviceId that shall be written to DALI system. It is the id for THIS ets project device.</param>
        private void WriteProjectDeviceIdToDatabase(ulong _lProjectDeviceId)
        {
            // Writes into the same DALI-system parameter object that Execute read the old id from.
            m_databaseManager.DeviceParameters.GetDaliSystem(GatewayFunctionsDaliSystem.DaliSystem).ProjectDeviceId = _lProjectDeviceId;
        }


    }
}
