/*
 * Reads the DALI-2 sensors of one DALI system from the project parameters on a background thread.
 * The caller passes a LoadDaliRealSensorsFromEtsProjectWorkerArgs to
 * DoLoadDaliRealSensorsFromEtsProjectAsync, and the base class hands it to OnDoWork as the event
 * argument. OnDoWork walks the sensor slots while it holds the database access mutex and turns
 * each occupied slot into a sensor with its in-use instances. The list ends up in a
 * LoadDaliRealSensorsFromEtsProjectWorkerResult; OnDoWork is registered in the constructor and
 * unregistered on dispose.
 */
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that reads the real sensors of one DALI system from the project database
    /// into the worker result. A sensor slot with short address 0 is free and gives no sensor.
    /// </summary>
    public class LoadDaliRealSensorsFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliRealSensorsFromEtsProjectWorker
    {
        /// <summary>
        /// Slots are numbered 1 to 64 inclusive; the loop reads every slot and keeps only those
        /// with a non-zero short address, e.g. slots with addresses 5, 0 and 7 give two sensors.
        /// </summary>
        private const uint nMAX_NO_REAL_SENSORS = 64;

        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public LoadDaliRealSensorsFromEtsProjectWorker(ILogger _log)
        {
            m_log = _log;
            RegisterEventHandlerDoWork(OnDoWork);
        }

        protected override void Dispose(bool _fDisposing)
        {
            // Guard so a second Dispose call neither unregisters the handler again nor reaches the
            // base class twice.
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

        public void DoLoadDaliRealSensorsFromEtsProjectAsync(LoadDaliRealSensorsFromEtsProjectWorkerArgs _args)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // The argument must be of this args type; any other object gives null here, and the
            // next line then throws.
            var args = e.Argument as LoadDaliRealSensorsFromEtsProjectWorkerArgs;
            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;
            string msgPrefix = string.Format("DALI system {0}> Reading real DALI-2 sensors from database - ", (int)eDaliSystem);

            // With a null mutex the read runs without locking; otherwise WaitOne blocks until the
            // mutex is free, and the finally block releases it even if reading throws.
            databaseManager.AccessMutex?.WaitOne();
            try
            {
                var liDaliRealSensors = new List<IDaliRealSensor>();
                // When sensors are disabled for the system, no slot is read and the result holds
                // an empty list.
                if (databaseManager.DeviceParameters.AreDaliSensorsEnabled(eDaliSystem))
                {
                    var parameterDaliRealSensors = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).DaliRealSensors;
                    // Cancellation ends the loop early; the sensors collected so far still go into
                    // the result.
                    for (uint nNumber = 1; nNumber <= nMAX_NO_REAL_SENSORS && !CancellationPending; nNumber++)
                    {
                        var parameter = parameterDaliRealSensors.GetRealSensor(nNumber);
                        if (parameter.ShortAddress != 0)
                        {
                            liDaliRealSensors.Add(CreateDaliRealSensor(parameter));
                        }
                    }
                }

                m_log.Info(msgPrefix + "{0} real DALI-2 sensors found in database", liDaliRealSensors.Count);
                e.Result = new LoadDaliRealSensorsFromEtsProjectWorkerResult(eDaliSystem, liDaliRealSensors);
            }
            finally
            {
                databaseManager.AccessMutex?.ReleaseMutex();
            }

            // Checked after the mutex is released, so a cancelled run sets e.Cancel without still
            // holding the database.
            if (CancellationPending)
            {
                e.Cancel = true;
                m_log.Info(msgPrefix + "Cancelled");
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Builds the sensor with one instance for each instance type that is in use.
        /// </summary>
        private static IDaliRealSensor CreateDaliRealSensor(IDeviceParameterDaliRealSensor _parameter)
        {
            var daliRealSensor = new DaliRealSensor(_parameter.Number, _parameter.Name, _parameter.AssignedName, _parameter.ShortAddress, _parameter.LongAddress, false);

            var dicTypeAndSubInfos = DaliRealSensorInstance.CreateListDaliSensorInstanceTypeAndSubInfos(_parameter.SensorInstanceTypes, _parameter.SensorInstanceSubInfos);
            // Entries whose instance type is itUnused are skipped, so a sensor gets one instance
            // per in-use entry, e.g. two in-use entries out of four give two instances.
            foreach (var keyValuePair in dicTypeAndSubInfos)
            {
                if (keyValuePair.Value.DaliSensorInstanceType != EnumDaliSensorInstanceType.itUnused)
                {
                    var daliRealSensorInstance = DaliRealSensorInstance.CreateSensorInstanceWithSensorInstanceTypeAndSubInfo(keyValuePair.Key, string.Empty, keyValuePair.Value);
                    daliRealSensor.AddSensorInstance(daliRealSensorInstance);
                    ((IDaliBaseSensor)daliRealSensorInstance).Name = HelperSensorsViews.DaliRealSensorInstanceName(daliRealSensorInstance);
                }
            }

            return daliRealSensor;
        }
    }
}
