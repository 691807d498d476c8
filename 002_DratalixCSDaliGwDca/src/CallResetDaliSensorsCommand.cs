using System;

using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The CallResetDaliSensorsCommand resets the DALI control devices (sensors) of one DALI system,
    /// the sensor-side twin of CallResetDaliEvgsCommand.
    /// 
    /// NOTE:
    /// 1.) The command is disabled while a gateway function of the DALI system is active.
    /// 2.) MessageBoxes ask before the reset and report its outcome.
    /// 3.) If the reset was successful all sensor assignments and all DaliRealSensors are removed from
    /// the database and the stored sensor search data is set back to its defaults.
    /// </summary>
    public class CallResetDaliSensorsCommand : CallGatewayFunctionCommandBase
    {
        private IDatabaseManager                m_databaseManager;
        private IDaliSensorAssignmentManager    m_sensorAssignmentManager;
        private IDaliRealSensorManager          m_realSensorManager;


        /// <summary>
        /// OCCURRENCE:
        /// Occurs once after the command was successfully executed.
        /// </summary>
        public event EventHandler<EventArgs>            CommandExecuted;



        public CallResetDaliSensorsCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager,
                                           IDaliSensorAssignmentManager _sensorAssignmentManager, IDaliRealSensorManager _realSensorManager
                                          )
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_databaseManager == null)              throw new ArgumentNullException($"Argument is not valid. ['{nameof(_databaseManager)}' must not be 'null']");
            if (_sensorAssignmentManager == null)      throw new ArgumentNullException($"Argument is not valid. ['{nameof(_sensorAssignmentManager)}' must not be 'null']");
            if (_realSensorManager == null)            throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realSensorManager)}' must not be 'null']");

            m_databaseManager = _databaseManager;
            m_sensorAssignmentManager = _sensorAssignmentManager;
            m_realSensorManager = _realSensorManager;
        }


        /// <summary>
        /// CallResetDaliSensorsCommand ignores the command-parameter.
        /// </summary>
        public override bool CanExecute(object _parameter)
        {
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        /// <summary>
        /// CallResetDaliSensorsCommand ignores the command-parameter.
        /// In case of success it fires 'CommandExecuted' and shows an info box, otherwise an error box.
        /// </summary>
        public override async void Execute(object _parameter)
        {
            if (ShowMessageBoxWarning() == MessageBoxResult.Yes)
            {
                var fDoReset = true;

                var parameterDaliSystem = m_databaseManager.DeviceParameters.GetDaliSystem(GatewayFunctionsDaliSystem.DaliSystem);
                var lProjectDeviceId = parameterDaliSystem.ProjectDeviceId;

                bool fConnectionError = false;

                // As for the EVG reset: a gateway holding another project's id may only be reset
                // after the user agreed; any other error blocks the reset.
                var errorInfo = await GatewayFunctionsDaliSystem.CheckProjectDeviceIds(lProjectDeviceId);
                if (errorInfo.HasError)
                {
                    fConnectionError = true;
                    fDoReset = false;
                    if (errorInfo.ConnectionError != null)
                    {
                        if (errorInfo.ConnectionError is InvalidProjectDeviceIdException)
                        {
                            fConnectionError = false;
                            if (ShowMessageBoxWarningInvalidProjectDeviceId() == MessageBoxResult.Yes)
                            {
                                fDoReset = true;
                            }
                        }
                    }
                }

                bool fResetSuccessful = false;

                if (!fConnectionError && fDoReset)
                {
                    // Local sensor data is only removed after the gateway reported a successful reset.
                    var fSuccess = (await GatewayFunctionsDaliSystem.ResetDaliControlDevices()).Success;
                    if (fSuccess)
                    {
                        m_sensorAssignmentManager.DeAssignAllSensors();
                        m_realSensorManager.RemoveAllDaliRealSensors();
                        parameterDaliSystem.DaliCommissioning.ResetSensorsToDefault();

                        fResetSuccessful = true;
                        ShowMessageBoxSuccess();

                        FireEventCommandExecuted();
                    }
                }

                if (fConnectionError || (fDoReset && !fResetSuccessful))
                    ShowMessageBoxFailure();
            }
        }


        private MessageBoxResult ShowMessageBoxFailure()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionError, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliSensorsFailure, sCaption, string.Empty, MessageBoxButton.OK,
                                     MessageBoxImage.Error);
        }

        private MessageBoxResult ShowMessageBoxSuccess()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionInfo, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliSensorsSuccess, sCaption, string.Empty, MessageBoxButton.OK,
                                     MessageBoxImage.Information);
        }

        private MessageBoxResult ShowMessageBoxWarning()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionQuestion, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliSensorsWarningDoProceed, sCaption, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        private MessageBoxResult ShowMessageBoxWarningInvalidProjectDeviceId()
        {
            var sCaption = string.Format(Properties.Resources.sCaptionQuestion, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Properties.Resources.sMessageCallResetDaliSensorsWarningInvalidProjectDeviceIdDoProceed, sCaption, string.Empty, MessageBoxButton.YesNo,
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
    }
}
