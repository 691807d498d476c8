using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that resets the parameters of unused sensor channels of one DALI system
    /// and then reads its configured channels from the project database into the worker result.
    /// </summary>
    public class LoadDaliSensorChannelsFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliSensorChannelsFromEtsProjectWorker
    {
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public LoadDaliSensorChannelsFromEtsProjectWorker(ILogger _log)
        {
            m_log = _log;
            InitWorker();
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

        private void InitWorker()
        {
            RegisterEventHandlerDoWork(OnDoWork);
        }

        public void DoLoadDaliSensorChannelsFromEtsProjectAsync(LoadDaliSensorChannelsFromEtsProjectWorkerArgs _args)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        /// <summary>
        /// Runs on the worker thread. The database access mutex is held for the whole read and
        /// reset, so other users of the same database manager wait until this method returns.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            var worker = sender as BackgroundWorker;
            var args = e.Argument as LoadDaliSensorChannelsFromEtsProjectWorkerArgs;

            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;

            string msgPrefix = GetFormatStringWithDaliSystemPrefix("Reading DALI-2 sensor channels from database - ", eDaliSystem);
            LogInfoMsg(msgPrefix + "Started");

            // A null AccessMutex means no locking; the acquire and the release further down must
            // stay paired on the same condition.
            if (databaseManager.AccessMutex != null)
            {
                databaseManager.AccessMutex.WaitOne();
            }

            // If cancellation is requested before the work starts, no work is done and e.Result
            // stays unset.
            if (!CancellationPending)
            {
                LogDebugMsg(msgPrefix + "Do work");

                bool fSuccess = false;
                string sLastError = string.Empty;
                var liErrorStrings = new List<string>();

                // Instanz-Parameter der nicht benutzten DALI-Sensorkan

                ResetSensorInstanceParametersOfAllInactiveDaliSensorChannels(databaseManager, eDaliSystem, worker, ref liErrorStrings);



                var liDaliSensorChannels = new List<IDaliSensorChannel>();
                // The helper returns true when errors occurred. This branch is therefore the
                // error-free path.
                if (!CreateDaliSensorChannelsFromDatabase(databaseManager, eDaliSystem, worker, ref liDaliSensorChannels, ref liErrorStrings))
                {
                    fSuccess = true;

                    string sLogMsg = string.Empty;

                    // Gibt es Sensorkanäle?
                    if (liDaliSensorChannels.Count > 0)
                    {
                        sLogMsg = msgPrefix + string.Format("{0} DALI-2 sensor channels found in database", liDaliSensorChannels.Count);
                        LogInfoMsg(sLogMsg);
                    }
                    else
                    {
                        sLogMsg = msgPrefix + DaliGwConst.sLOG_INFO_NO_DALI_SENSOR_CHANNELS_FOUND;
                        LogInfoMsg(sLogMsg);
                    }



                    sLogMsg = msgPrefix + "Reading DALI-2 sensor channels from database successful";
                    LogInfoMsg(sLogMsg);
                }
                else
                {
                    int nErrorCount = liErrorStrings.Count;
                    if (nErrorCount > 0)
                    {
                        string sLogMsg = msgPrefix + string.Format("{0} errors occurred while reading DALI-2 sensor channels from database", nErrorCount);
                        LogErrorMsg(sLogMsg);

                        foreach (var item in liErrorStrings)
                        {
                            sLogMsg = msgPrefix + string.Format("{0} errors occurred while reading DALI-2 sensor channels from database", item);
                            LogErrorMsg(sLogMsg);
                        }

                        // The last collected error becomes LastError; it stays empty when the list
                        // is empty.
                        sLastError = liErrorStrings.ElementAt(liErrorStrings.Count - 1);
                    }
                }

                LogDebugMsg(msgPrefix + "Work done");

                e.Result = new LoadDaliSensorChannelsFromEtsProjectWorkerResult(eDaliSystem,
                                                                                fSuccess,
                                                                                liDaliSensorChannels,
                                                                                sLastError);
            }

            // Released before the cancel check, so a cancelled run still frees the database for
            // other users.
            if (databaseManager.AccessMutex != null)
            {
                databaseManager.AccessMutex.ReleaseMutex();
            }

            // Cancel
            if (CancellationPending)
            {
                e.Cancel = true;
                LogInfoMsg(msgPrefix + "Cancelled");
            }
            else
            {
                LogInfoMsg(msgPrefix + "Finished");
                ShowDebugMsgNewLine();
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Returns true if any error was collected, not on success. The channel list is cleared first;
        /// errors already in the error list are kept. An exception is caught and recorded as an error, except
        /// the null check, which throws to the caller.
        /// </summary>
        private static bool CreateDaliSensorChannelsFromDatabase(IDatabaseManager _databaseManager,
                                                                 EnumDaliSystem _eDaliSystem,
                                                                 BackgroundWorker _worker,
                                                                 ref List<IDaliSensorChannel> _liDaliSensorChannels,
                                                                 ref List<string> _liErrors)
        {
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
            }

            CSHelper.CreateOrClearList(ref _liDaliSensorChannels);
            if (_liErrors == null)
            {
                _liErrors = new List<string>();
            }

            bool fError = false;

            try
            {
                var parameterManager = _databaseManager.DeviceParameters;

                // DALI-Sensoren = True wird geprüft
                if (parameterManager.AreDaliSensorsEnabled(_eDaliSystem))
                {
                    var parameterDaliSystem = parameterManager.GetDaliSystem(_eDaliSystem);
                    var parameterDaliSensorChannels = parameterDaliSystem.DaliSensorChannels;
                    ReadParametersFromEtsAndCreateDaliSensorChannels(_worker,
                                                                     parameterDaliSensorChannels,
                                                                     ref _liDaliSensorChannels,
                                                                     ref _liErrors);
                }
            }
            catch (Exception e)
            {
                _liErrors.Add(e.Message);
            }
            finally
            {
                if (_liErrors.Count > 0)
                {
                    fError = true;
                }
            }

            return fError;
        }

        /// <summary>
        /// Rebuilds the instance containers from the sensor type. Instance 1 always gets number 1,
        /// and rotary and presence-with-lightness types add instance 2 with number 2. A type not
        /// listed in the switch leaves the channel without containers.
        /// </summary>
        private static void CreateAndAddDaliRealSensorInstanceContainersToDaliSensorChannel(IDaliSensorChannel _daliSensorChannel, ushort _wInstance_1_AssignedDaliSensorInstance, ushort _wInstance_2_AssignedDaliSensorInstance)
        {
            _daliSensorChannel.SensorInstanceContainers.Clear();

            // Instanznummern neu vergeben.
            uint nInstanceNumber1 = 1;
            uint nInstanceNumber2 = 2;

            switch (_daliSensorChannel.SensorType)
            {
                case EnumAppSensorType.stSensorSwitch:
                case EnumAppSensorType.stSensorLights:
                case EnumAppSensorType.stSensorBlinds:
                case EnumAppSensorType.stSensorEncoder:
                case EnumAppSensorType.stSensorScene:
                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber1, EnumDaliSensorInstanceType.itPushButton, _wInstance_1_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }
                    break;

                case EnumAppSensorType.stSensorRotaryLights:
                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber1, EnumDaliSensorInstanceType.itPushButton, _wInstance_1_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }

                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber2, EnumDaliSensorInstanceType.itGeneric, _wInstance_2_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }
                    break;

                case EnumAppSensorType.stSensorRotaryEncoder:
                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber1, EnumDaliSensorInstanceType.itPushButton, _wInstance_1_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }

                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber2, EnumDaliSensorInstanceType.itEncoder, _wInstance_2_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }
                    break;

                case EnumAppSensorType.stSensorPresence:
                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber1, EnumDaliSensorInstanceType.itPresence, _wInstance_1_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }
                    break;

                case EnumAppSensorType.stSensorPresenceAndLightness:
                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber1, EnumDaliSensorInstanceType.itPresence, _wInstance_1_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }

                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber2, EnumDaliSensorInstanceType.itLightness, _wInstance_2_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }
                    break;

                case EnumAppSensorType.stSensorLightness:
                    {
                        var sensorInstanceContainer = CreateDaliRealSensorInstanceContainer(nInstanceNumber1, EnumDaliSensorInstanceType.itLightness, _wInstance_1_AssignedDaliSensorInstance);
                        _daliSensorChannel.AddRealSensorInstanceContainer(sensorInstanceContainer);
                    }
                    break;
            }
        }

        private static IDaliRealSensorInstanceContainer CreateDaliRealSensorInstanceContainer(uint _nInstanceNumber,
                                                                                              EnumDaliSensorInstanceType _eSensorInstanceType,
                                                                                              ushort _wAssignedDaliSensorInstance)
        {
            IDaliRealSensorInstanceContainer daliRealSensorInstanceContainer = null;

            // ushort.MaxValue marks an instance with no assigned DALI sensor; the container is
            // then created without a short address or an instance number.
            if (_wAssignedDaliSensorInstance != ushort.MaxValue)
            {
                // The packed assigned value is split into the bus short address and the instance
                // number on that sensor.
                byte shortAddress = DeviceParameterDaliSensorChannel.GetShortAddressFromAssignedDaliSensor(_wAssignedDaliSensorInstance);
                uint nInstanceNumber = DeviceParameterDaliSensorChannel.GetInstanceNumberFromAssignedDaliSensorInstance(_wAssignedDaliSensorInstance);

                daliRealSensorInstanceContainer = new DaliRealSensorInstanceContainer(_nInstanceNumber,
                                                                                      _eSensorInstanceType,
                                                                                      shortAddress,
                                                                                      nInstanceNumber);
            }
            else
            {
                daliRealSensorInstanceContainer = new DaliRealSensorInstanceContainer(_nInstanceNumber,
                                                                                      _eSensorInstanceType);
            }

            return daliRealSensorInstanceContainer;
        }

        /// <summary>
        /// Channels are numbered from 1 to Count inclusive. Cancelling or an exception stops the
        /// loop but keeps the channels already added, and the exception text is recorded as an
        /// error.
        /// </summary>
        private static void ReadParametersFromEtsAndCreateDaliSensorChannels(BackgroundWorker _worker,
                                                                             IDeviceParameterDaliSensorChannels _parameterDaliSensorChannels,
                                                                             ref List<IDaliSensorChannel> _liDaliSensorChannels,
                                                                             ref List<string> _liErrors)
        {
            try
            {
                var parameterDaliSensorChannels = _parameterDaliSensorChannels;
                uint nChannelCount = parameterDaliSensorChannels.Count;
                for (uint nSensorChannelNumber = 1;
                     nSensorChannelNumber <= nChannelCount;
                     nSensorChannelNumber++)
                {
                    if (_worker.CancellationPending)
                    {
                        break;
                    }

                    var parameterDaliSensorChannel = parameterDaliSensorChannels.GetSensorChannel(nSensorChannelNumber);

                    IDaliSensorChannel daliSensorChannel = ReadParametersFromEtsAndCreateDaliSensorChannel(parameterDaliSensorChannel);
                    _liDaliSensorChannels.Add(daliSensorChannel);
                }
            }
            catch (Exception e)
            {
                _liErrors.Add(e.Message);
            }
        }

        private static IDaliSensorChannel ReadParametersFromEtsAndCreateDaliSensorChannel(IDeviceParameterDaliSensorChannel _parameterDaliSensorChannel)
        {
            var parameter = _parameterDaliSensorChannel;

            var eAppSensorType = parameter.SensorType;

            // Name
            string sName = parameter.Name;

            ushort wInstance_1_AssignedDaliSensorInstance = parameter.Instance_1_AssignedDaliSensorInstance;
            ushort wInstance_2_AssignedDaliSensorInstance = parameter.Instance_2_AssignedDaliSensorInstance;

            // The fourth argument is false for every channel read here.
            var daliSensorChannel = new DaliSensorChannel(parameter.Number, sName, eAppSensorType, false);

            CreateAndAddDaliRealSensorInstanceContainersToDaliSensorChannel(daliSensorChannel, wInstance_1_AssignedDaliSensorInstance, wInstance_2_AssignedDaliSensorInstance);

            return daliSensorChannel;
        }

        /// <summary>
        /// Statusparameter von inaktiven Sensorkanälen werden auf Defaultwerte zurückgesetzt.
        /// Damit ist sichergestellt, dass ein später aktivierter Sensorkanal zunächst mit Defaultwerten startet.
        /// </summary>
        private static void ResetSensorInstanceParametersOfAllInactiveDaliSensorChannels(IDatabaseManager _databaseManager,
                                                                                         EnumDaliSystem _eDaliSystem,
                                                                                         BackgroundWorker _worker,
                                                                                         ref List<string> _liErrors)
        {
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
            }

            try
            {
                var parameterManager = _databaseManager.DeviceParameters;
                var parameterDaliSystem = parameterManager.GetDaliSystem(_eDaliSystem);
                var parameterDaliSensorChannels = parameterDaliSystem.DaliSensorChannels;
                uint nChannelCount = parameterDaliSensorChannels.Count;

                if (nChannelCount < 32u)
                {
                    for (uint nSensorChannelNumber = nChannelCount + 1;
                         nSensorChannelNumber <= 32u;
                         nSensorChannelNumber++)
                    {
                        if (_worker.CancellationPending)
                        {
                            break;
                        }

                        var parameterDaliSensorChannel = parameterDaliSensorChannels.GetSensorChannel(nSensorChannelNumber);
                        parameterDaliSensorChannel.SetInstance_1_TypeToDefault();
                        parameterDaliSensorChannel.SetInstance_1_AssignedDaliSensorInstanceToDefault();
                        parameterDaliSensorChannel.SetInstance_2_TypeToDefault();
                        parameterDaliSensorChannel.SetInstance_2_AssignedDaliSensorInstanceToDefault();
                    }
                }
            }
            catch (Exception e)
            {
                _liErrors.Add(e.Message);
            }
        }


        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // The enum is shown by its numeric value, for example "DALI system 1> ".
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat, EnumDaliSystem _eDaliSystem)
        {
            return GetDaliSystemPrefix(_eDaliSystem) + _sFormat;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // A subscriber that detaches between the null test and the call could make this throw.
            if (DebugMessageEvent != null)
            {
                DebugMessageEvent(this, e);
            }
        }

        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            m_log.Debug(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            m_log.Error(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        /// <summary>
        /// Left empty; every Log*Msg call ends here, so the messages only reach m_log.
        /// </summary>
        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }

    }
}
