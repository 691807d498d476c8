/*
 * Searches the gateway for DALI-2 sensors of one DALI system on a background thread and merges
 * what it finds into the project. DoLoadDaliRealSensorsFromGateway packs its arguments into a
 * LoadDaliRealSensorsFromGatewayWorkerArgs and starts the run. OnDoWork lets the device
 * communication perform the search, reports progress, has the sensor manager split the found
 * sensors into known and new ones, and claims the DALI system for the project if it has no project
 * device id yet. Only the new sensors go into the result; a failed or cancelled search sets
 * e.Cancel and leaves no result. Unlike the project readers, this run does not take the database
 * access mutex.
 */
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that searches the gateway for DALI-2 sensors, removes the project's
    /// sensors that were not found, and adds the new ones with their default names.
    /// </summary>
    public class LoadDaliRealSensorsFromGatewayWorker : BackgroundWorkerBase, ILoadDaliRealSensorsFromGatewayWorker
    {
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public LoadDaliRealSensorsFromGatewayWorker(ILogger _log)
        {
            m_log = _log;
            RegisterEventHandlerDoWork(OnDoWork);
        }

        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandlerDoWork(OnDoWork);
            }

            base.Dispose(_fDisposing);
        }

        public void DoLoadDaliRealSensorsFromGateway(IDevice _device,
                                                     IDatabaseManager _databaseManager,
                                                     IDeviceCommunication _deviceCommunication,
                                                     EnumDaliSystem _eDaliSystem,
                                                     IDaliSensorAssignmentManager _daliSensorAssignmentManager,
                                                     IDaliRealSensorManager _daliRealSensorManager,
                                                     bool _fPartialCommissioning)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(new LoadDaliRealSensorsFromGatewayWorkerArgs(_device,
                                                                                                        _databaseManager,
                                                                                                        _deviceCommunication,
                                                                                                        _eDaliSystem,
                                                                                                        _daliSensorAssignmentManager,
                                                                                                        _daliRealSensorManager,
                                                                                                        _fPartialCommissioning));
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // The sender must be a BackgroundWorker, because the search receives it and all
            // progress is reported through it.
            var worker = sender as BackgroundWorker;
            var args = e.Argument as LoadDaliRealSensorsFromGatewayWorkerArgs;

            var liFoundDaliRealSensors = new List<IDaliRealSensor>();
            // Both counts start at zero and are filled in by the search through the ref parameter;
            // they feed both progress reports below.
            var countedSensors = new CSCountOfDaliSensors(0, 0);
            // Cancellation is only checked after the search returns true; a false return and a
            // pending cancellation both lead to the else branch.
            if (args.DeviceCommunication.DoSearchForDaliSensors(worker, e, ref liFoundDaliRealSensors, ref countedSensors) && !CancellationPending)
            {
                worker.ReportProgress(-1, new LoadDaliSensorsFromGatewayProgressEventArgs(EnumSearchDaliControlDevicesState.UpdateData, countedSensors.AllSensors, countedSensors.NewSensors));

                var liExistingDaliRealSensors = new List<IDaliRealSensor>();
                var liNewDaliRealSensors = new List<IDaliRealSensor>();
                // Splits the found sensors into those the project already holds and the new ones,
                // written into the two ref lists declared just above.
                args.DaliRealSensorManager.FilterExistingAndNewDaliRealSensors(liFoundDaliRealSensors, countedSensors.NewSensors, ref liExistingDaliRealSensors, ref liNewDaliRealSensors);

                // With partial commissioning, project sensors that are missing from this search
                // are kept.
                if (!args.PartialCommissioning)
                {
                    args.DaliSensorAssignmentManager.CheckAndRemoveUnknownDaliRealSensors(liExistingDaliRealSensors);
                }

                // The new sensors are initialised before they are added to the sensor manager.
                args.DaliRealSensorManager.InitNewDaliRealSensors(liNewDaliRealSensors);
                args.DaliRealSensorManager.AddDaliRealSensors(liNewDaliRealSensors);

                // A DALI system that holds no project device id yet is claimed for the project, so
                // that another project's search is refused.
                if (args.DeviceCommunication.HasNoProjectDeviceId(args.DaliSystem))
                {
                    // The progress state is reported before the id is written, so a listener sees
                    // this step while it runs.
                    worker.ReportProgress(-1, new LoadDaliSensorsFromGatewayProgressEventArgs(EnumSearchDaliControlDevicesState.UpdateProjectDeviceId, countedSensors.AllSensors, countedSensors.NewSensors));
                    args.DeviceCommunication.SetProjectDeviceId(args.DaliSystem, args.DatabaseManager);
                }

                e.Result = new LoadDaliRealSensorsFromGatewayWorkerResult(args.DaliSystem, liNewDaliRealSensors);
            }
            else
            {
                // Also reached when the search itself fails, so e.Cancel alone does not tell a
                // failed search from a cancelled one.
                e.Cancel = true;
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
    }
}
