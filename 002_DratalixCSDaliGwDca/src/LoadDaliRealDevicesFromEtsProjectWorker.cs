/*
 * Reads the real devices of one DALI system from the project's device parameters on a background
 * worker. The constructor hooks OnDoWork into the base worker, and Dispose unhooks it.
 * DoLoadDaliRealDevicesFromEtsProjectAsync hands its args object on, and OnDoWork receives it as
 * e.Argument. OnDoWork walks the instance numbers while holding the database's access mutex. It
 * turns each used slot into a DaliRealDevice through CreateDaliRealDevice and stores the list,
 * with the DALI system, as a LoadDaliRealDevicesFromEtsProjectWorkerResult in e.Result.
 */
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that reads the real devices (ECGs) of one DALI system from the project
    /// database into the worker result: device types with their sub information, short and long
    /// addresses, names and commissioning state. A device slot with short address 0 is free and
    /// gives no device.
    /// </summary>
    public class LoadDaliRealDevicesFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliRealDevicesFromEtsProjectWorker
    {
        /// <summary>
        /// Writes the start and end debug lines and the info lines with the device count or the
        /// cancellation.
        /// </summary>
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public LoadDaliRealDevicesFromEtsProjectWorker(ILogger _log)
        {
            m_log = _log;
            RegisterEventHandlerDoWork(OnDoWork);
        }

        /// <summary>
        /// The Disposed check makes a second call do nothing, so OnDoWork is unhooked at most once;
        /// unhooking happens only when _fDisposing is true.
        /// </summary>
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

        public void DoLoadDaliRealDevicesFromEtsProjectAsync(LoadDaliRealDevicesFromEtsProjectWorkerArgs _args)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // The argument must be a LoadDaliRealDevicesFromEtsProjectWorkerArgs; any other type
            // gives null here and the next line throws NullReferenceException.
            var args = e.Argument as LoadDaliRealDevicesFromEtsProjectWorkerArgs;
            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;
            string msgPrefix = string.Format("DALI system {0}> Reading real DALI devices from database - ", (int)eDaliSystem);

            // A null AccessMutex means the read runs without locking; the release sits in finally
            // so an exception while reading never leaves the mutex held.
            databaseManager.AccessMutex?.WaitOne();
            try
            {
                var liDaliRealDevices = new List<IDaliRealDevice>();
                var parameterDaliRealDevices = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).DaliRealDevices;
                // The range is inclusive at both ends and the loop ends early on cancellation; the
                // devices gathered up to then are still stored in e.Result.
                for (uint nNumber = DaliConst.nINSTANCE_NUMBER_MIN; nNumber <= DaliConst.nINSTANCE_NUMBER_MAX && !CancellationPending; nNumber++)
                {
                    var parameter = parameterDaliRealDevices.GetRealDevice(nNumber);
                    if (parameter.ShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID)
                    {
                        liDaliRealDevices.Add(CreateDaliRealDevice(parameter));
                    }
                }

                m_log.Info(msgPrefix + "{0} real DALI devices found in database", liDaliRealDevices.Count);
                // Built while the mutex is still held, so the list matches one consistent state of
                // the device parameters.
                e.Result = new LoadDaliRealDevicesFromEtsProjectWorkerResult(eDaliSystem, liDaliRealDevices);
            }
            finally
            {
                databaseManager.AccessMutex?.ReleaseMutex();
            }

            // Checked after the mutex is released, so a cancelled run still frees the database
            // before it reports.
            if (CancellationPending)
            {
                e.Cancel = true;
                m_log.Info(msgPrefix + "Cancelled");
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Builds the device with the device types that are in use, each paired with its sub
        /// information (e.g. the colour abilities of a DT8 device).
        /// </summary>
        private static IDaliRealDevice CreateDaliRealDevice(IDeviceParameterDaliRealDevice _parameter)
        {
            var liDaliDeviceTypeAndSubInfos = DaliRealDevice.CreateListDaliDeviceTypeAndSubInfos(_parameter.DeviceTypes, _parameter.SubInfos);

            return new DaliRealDevice(_parameter.Name,
                                      _parameter.Number,
                                      _parameter.ShortAddress,
                                      _parameter.LongAddress,
                                      _parameter.CommissioningState,
                                      _parameter.AssignedName,
                                      _parameter.AssignedShortAddress,
                                      liDaliDeviceTypeAndSubInfos);
        }
    }
}
