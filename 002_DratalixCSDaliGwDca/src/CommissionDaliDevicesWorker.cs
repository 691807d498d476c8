using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that commissions a DALI system in the gateway: first the DALI devices
    /// (device types, sub information, long addresses, short addresses), then the DALI groups.
    /// Progress comes from the gateway steps; a run that is cancelled, or whose device step ends
    /// without success, does not go on to the groups.
    /// </summary>
    public class CommissionDaliDevicesWorker : BackgroundWorkerBase, ICommissionDaliDevicesWorker
    {
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public CommissionDaliDevicesWorker(ILogger _log)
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

        public void DoCommissionDaliDevicesAsync(IDevice _device,
                                                 IDatabaseManager _databaseManager,
                                                 EnumDaliSystem _eDaliSystem,
                                                 bool _fCompatibilityMode,
                                                 bool _fPartialCommissioning,
                                                 IDeviceCommunication _deviceCommunication,
                                                 IDaliAssignmentManager _daliAssignmentManager)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(new CommissionDaliDevicesWorkerArgs(_device,
                                                                                               _databaseManager,
                                                                                               _eDaliSystem,
                                                                                               _fCompatibilityMode,
                                                                                               _fPartialCommissioning,
                                                                                               _deviceCommunication,
                                                                                               _daliAssignmentManager));
        }

        /// <summary>
        /// Errors of the gateway steps are thrown by DeviceCommunication and end the run with that
        /// error.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            var worker = sender as BackgroundWorker;
            var args = e.Argument as CommissionDaliDevicesWorkerArgs;

            bool fSuccessful = args.DeviceCommunication.DoCommissionDaliDevicesInGateway(worker, e) && !CancellationPending;

            if (fSuccessful)
            {
                fSuccessful = args.DeviceCommunication.DoCommissionDaliGroupsInGateway(worker, e) && !CancellationPending;
            }

            if (!fSuccessful)
            {
                e.Cancel = true;
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
    }
}
