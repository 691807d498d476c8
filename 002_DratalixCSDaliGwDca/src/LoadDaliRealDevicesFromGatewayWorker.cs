/*
 * Searches the gateway for the DALI devices of one DALI system on a background worker and merges
 * the outcome into the project. DoLoadDaliRealDevicesFromGateway bundles its arguments into a
 * LoadDaliRealDevicesFromGatewayWorkerArgs for OnDoWork. OnDoWork runs the search through the
 * device communication, then lets the real device manager split the found devices into changed,
 * existing and new lists. The assignment manager settles the changed devices before unknown
 * devices are removed and new ones are added. Progress goes out through ReportProgress with a
 * LoadDaliDevicesFromGatewayProgressEventArgs, and the result carries only the new devices.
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
    /// Background worker that searches the gateway for DALI devices (ECGs), sorts the found ones
    /// into existing, replaced and new devices, removes the project's devices that were not found
    /// (unless the commissioning is partial), and adds the new ones with their default names.
    /// </summary>
    public class LoadDaliRealDevicesFromGatewayWorker : BackgroundWorkerBase, ILoadDaliRealDevicesFromGatewayWorker
    {
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        /// <summary>
        /// OnDoWork is registered once here and removed again in Dispose.
        /// </summary>
        public LoadDaliRealDevicesFromGatewayWorker(ILogger _log)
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

        /// <summary>
        /// Every argument is captured in one args object at call time, so a later change to the
        /// caller's variables does not reach the running job.
        /// </summary>
        public void DoLoadDaliRealDevicesFromGateway(IDevice _device,
                                                     IDatabaseManager _databaseManager,
                                                     IDeviceCommunication _deviceCommunication,
                                                     EnumDaliSystem _eDaliSystem,
                                                     IDaliAssignmentManager _daliAssignmentManager,
                                                     IDaliRealDeviceManager _daliRealDeviceManager,
                                                     bool _fCompatibilityMode,
                                                     bool _fPartialCommissioning,
                                                     bool _fAdaptionBrightness)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(new LoadDaliRealDevicesFromGatewayWorkerArgs(_device,
                                                                                                        _databaseManager,
                                                                                                        _deviceCommunication,
                                                                                                        _eDaliSystem,
                                                                                                        _daliAssignmentManager,
                                                                                                        _daliRealDeviceManager,
                                                                                                        _fCompatibilityMode,
                                                                                                        _fPartialCommissioning,
                                                                                                        _fAdaptionBrightness));
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // ReportProgress on this worker throws InvalidOperationException unless the worker was
            // set up to report progress.
            var worker = sender as BackgroundWorker;
            var args = e.Argument as LoadDaliRealDevicesFromGatewayWorkerArgs;

            var liFoundDaliRealDevices = new List<IDaliRealDevice>();
            // The search reports its first progress with these counts before it has any, so it
            // starts from zero.
            var countedDevices = new CSCountOfDaliDevices(0, 0);
            // The search fills the found list and the counts through ref. A false return or a
            // cancel request both lead to e.Cancel = true with no result, so a failed search ends
            // like a cancelled one.
            if (args.DeviceCommunication.DoSearchForDaliDevices(worker, e, ref liFoundDaliRealDevices, ref countedDevices) && !CancellationPending)
            {
                // The percent passed is -1; the handler reads the state and the counts, e.g.
                // AllDevices 5 and NewDevices 2, from the UserState args.
                worker.ReportProgress(-1, new LoadDaliDevicesFromGatewayProgressEventArgs(EnumSearchDaliEvgsState.UpdateData, countedDevices.AllDevices, countedDevices.NewDevices));

                var liChangedDaliRealDevices = new List<IDaliRealDevice>();
                var liExistingDaliRealDevices = new List<IDaliRealDevice>();
                var liNewDaliRealDevices = new List<IDaliRealDevice>();
                // The three lists are filled by the manager. Filtering must come first, because
                // the next step moves changed devices into the existing or the new list.
                args.DaliRealDeviceManager.FilterExistingAndNewDaliRealDevices(liFoundDaliRealDevices, countedDevices.NewDevices, ref liChangedDaliRealDevices, ref liExistingDaliRealDevices, ref liNewDaliRealDevices);

                // A replaced ECG is corrected in place and then counts as existing; otherwise it
                // is added as a new one.
                args.DaliAssignmentManager.CheckChangedDaliRealDevices(liChangedDaliRealDevices, countedDevices.NewDevices, ref liExistingDaliRealDevices, ref liNewDaliRealDevices);

                // Removal runs only for a full commissioning, and it is given the existing list
                // only after the changed devices have been settled into it.
                if (!args.PartialCommissioning)
                {
                    args.DaliAssignmentManager.CheckAndRemoveUnknownDaliRealDevices(liExistingDaliRealDevices);
                }

                // An empty list skips both calls. Init comes before Add, so the devices enter the
                // manager already initialised.
                if (liNewDaliRealDevices.Count > 0)
                {
                    args.DaliRealDeviceManager.InitNewDaliRealDevices(liNewDaliRealDevices);
                    args.DaliRealDeviceManager.AddDaliRealDevices(liNewDaliRealDevices);
                }

                // Runs after removal and addition, so the check sees the final set of devices even
                // when nothing new was found.
                args.DaliRealDeviceManager.CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();

                // A DALI system that holds no project device id yet is claimed for the project, so
                // that another project's search is refused.
                if (args.DeviceCommunication.HasNoProjectDeviceId(args.DaliSystem))
                {
                    // Progress is reported before the write, so the handler can show this state
                    // while the id is being set.
                    worker.ReportProgress(-1, new LoadDaliDevicesFromGatewayProgressEventArgs(EnumSearchDaliEvgsState.UpdateProjectDeviceId, countedDevices.AllDevices, countedDevices.NewDevices));
                    args.DeviceCommunication.SetProjectDeviceId(args.DaliSystem, args.DatabaseManager);
                }

                // Only the new devices are returned; the existing ones are already held by the
                // real device manager.
                e.Result = new LoadDaliRealDevicesFromGatewayWorkerResult(args.DaliSystem, liNewDaliRealDevices);
            }
            else
            {
                e.Cancel = true;
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
    }
}
