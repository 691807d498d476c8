using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Wraps one KNX gateway device from the project. It opens a short-lived device management
    /// connection for each operation, searches and commissions DALI devices and sensors on one DALI
    /// system at a time, and forwards connection-state and debug events from its GatewayFunctions.
    /// </summary>
    public class DeviceCommunication : DisposableBase, IDeviceCommunication, Events.ICanFireConnectionStateChangedEvent, ICanFireDebugMsgEvent, ICanShowDebugMsgData, ICanShowDebugMsg, ICanShowDebugMsgUpdateFileUsage, ICanHandleDebugMsg
    {
        #region Private constants

        private const string sFORMAT_2_OCTET_HEX = "0x{0:X4}";

        private const string sFORMAT_BYTE_ENUM_VALUE = "{0} ({1})";

        private const string sFORMAT_ENUM_VALUE = "{0} ({1})";

        private const int nMAX_NUMBER_OF_SAME_DATA_PACKAGES_SEARCH_EVGS = 50;

        private const int nMAX_NUMBER_OF_SAME_DATA_PACKAGES_SEARCH_SENSORS = 50;

        private const int nPOLLING_INTERVAL_IN_MS = 500;

        private const int nPOLLING_INTERVAL_SEARCH_EVGS_IN_MS = 2000;

        private const int nPOLLING_INTERVAL_SEARCH_SENSORS_IN_MS = 2000;

        #endregion Private constants

        #region Events

        public event EventHandler<Events.ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion Events

        #region Private fields

        private ILogger m_log;

        private readonly IEtsInfo m_etsInfo;

        private readonly Dratalix.Knx.Ets.Sdk.Project.IProject m_project;

        private readonly Dratalix.Knx.Ets.Sdk.Project.IDevice m_device;

        private bool m_fHasSecondDaliSystem;

        private IGatewayFunctions m_gatewayFunctions;

        private EnumConnectionState m_eConnectionState;

        #endregion Private fields

        #region Public properties

        public EnumConnectionState ConnectionState
        {
            get { return m_eConnectionState; }
        }

        public Dratalix.Knx.Ets.Sdk.Project.IDevice Device
        {
            get { return m_device; }
        }

        public IGatewayFunctions GatewayFunctions
        {
            get { return m_gatewayFunctions; }
        }

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Every reference argument is required, but _fHasSecondDaliSystem is not checked. It only
        /// decides whether UpdateObjectInfoOfDevice also reads Dali2.
        /// </summary>
        public DeviceCommunication(ILogger _log, IEtsInfo _etsInfo, Dratalix.Knx.Ets.Sdk.Project.IProject _project, Dratalix.Knx.Ets.Sdk.Project.IDevice _device, bool _fHasSecondDaliSystem)
        {
            if (_log == null)
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }

            if (_etsInfo == null)
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            }

            if (_project == null)
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            }

            if (_device == null)
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_device"));
            }

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            m_log = _log;
            m_etsInfo = _etsInfo;
            m_project = _project;
            m_device = _device;
            m_fHasSecondDaliSystem = _fHasSecondDaliSystem;

            // GatewayFunctions receives this instance, so its events are wired right after
            // creation. They are unwired and it is disposed again in Dispose.
            m_gatewayFunctions = new GatewayFunctions(m_log, this);

            RegisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);

            // The state starts at NotConnected. It changes only through
            // OnGatewayFunctions_UpdateConnectionState, which fires ConnectionStateChanged on a
            // real change.
            m_eConnectionState = EnumConnectionState.NotConnected;

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        #endregion Constructors

        #region IDisposable implementation

        protected override void Dispose(bool _fDisposing)
        {
            // Repeated Dispose calls return here, so the handlers are unwired and GatewayFunctions
            // is disposed only once.
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                // Dispose managed state (managed objects)
                UnregisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);

                DisposeGatewayFunctions();
            }

            // Shared clean-up goes in Dispose()
            base.Dispose(_fDisposing);
        }

        private void DisposeGatewayFunctions()
        {
            if (m_gatewayFunctions != null)
            {
                m_gatewayFunctions.Dispose();
            }
        }

        #endregion IDisposable implementation

        #region Public methods

        /// <summary>
        /// Prüft Eigenschaften des KNX-Gerätes. (GHM, MV, HersNr., HBauMuster)
        /// </summary>
        /// <param name="_devMgmnt">Ist das KNX-Geräte Management.</param>
        /// <returns>Ist der Rückgabewert true, dann wurde das Gerät erfolgreich geprüft.</returns>
        public bool CheckDeviceProperties(IDeviceManagement _devMgmnt)
        {
            // The single-argument overload always treats a hardware-type mismatch as a failure.
            return CheckDeviceProperties(_devMgmnt, true);
        }

        /// <summary>
        /// Prüft Eigenschaften des KNX-Gerätes. (GHM, MV, HersNr., HBauMuster)
        /// </summary>
        /// <param name="_devMgmnt">Ist das KNX-Geräte Management.</param>
        /// <param name="_fVerifyHardwareType">Gibt an, ob ein abweichender Hardwaretyp als Fehler gewertet wird.</param>
        /// <returns>Ist der Rückgabewert true, dann wurde das Gerät erfolgreich geprüft.</returns>
        public bool CheckDeviceProperties(IDeviceManagement _devMgmnt, bool _fVerifyHardwareType)
        {
            // Argument exceptions
            if (!IsValidDevice(m_device))
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "device"));
            }

            if (!IsValidDeviceManagement(_devMgmnt))
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            // This only logs. Whether extended memory services are supported never changes the
            // result.
            LogDoesDeviceSupportExtendedMemoryServices();

            var deviceTitle = CSDevice.CreateNameFromDevice(m_device);

            var fResult = CheckDeviceProperties(_devMgmnt, deviceTitle);

            // The hardware type is read from the device even when the mask version or manufacturer
            // check already failed. Only the logging and the result depend on
            // _fVerifyHardwareType.
            var fHardwarePropertiesMatch = CheckHardwareType(_devMgmnt, false);

            // With verification on, a mismatch turns a successful property check into false. With
            // it off, the mismatch is only logged as a warning and the result stays true.
            if (fResult && _fVerifyHardwareType)
            {
                if (!fHardwarePropertiesMatch)
                {
                    fResult = false;

                    LogErrorMsg("Device property not valid - device {0} - {1}", deviceTitle, "Invalid hardware type");
                }
            }
            else if (fResult && !_fVerifyHardwareType)
            {
                if (!fHardwarePropertiesMatch)
                {
                    LogWarningMsg("Device property not valid - device {0} - {1}", deviceTitle, "Invalid hardware type ignored");
                }
            }

            return fResult;
        }

        /// <summary>
        /// Prüft Erreichbarkeit des KNX-Gerätes.
        /// </summary>
        /// <returns>Ist der Rückgabewert true, dann war das Gerät erreichbar.</returns>
        public bool CheckDeviceReachability()
        {
            // Local variables
            bool fSearchResult = false;

            var device = m_device;

            // Local variables
            var deviceName = CSDevice.CreateNameFromDevice(device);

            // Without an individual address in the project, no connection is attempted and the
            // method returns false.
            if (CheckIndividualAddressOfDevice(device))
            {
                // Create a device management object which doesn't create any references in the project.
                // The device management object needs file access to the addrtab.dat file.
                using (var devMgmnt = m_project.Root.CreateDeviceManagement(device, false))
                {
                    try
                    {
                        // Start communication
                        LogDebugMsg("Start communication");

                        // Try to connect
                        LogDebugMsg("Try to connect");

                        // Connect : more information about cache file : IDeviceManagementExtensions.Connect()
                        // KNX Documentation: Devices are expected to send a response if a connect is received.
                        // Once an A_DeviceDescriptor_Read response (for Descriptor Type = 0 => mask version) is received,
                        //  the connection is taken as valid, and TPTunnelling dataInd frames with the destination address
                        //  are taken as valid Tunnelling messages after this A_Connect.
                        devMgmnt.Connect();

                        // Reachability means only that Connect did not throw. No property is read
                        // here.
                        fSearchResult = true;
                    }
                    catch (System.Exception ex)
                    {
                        LogErrorMsg("Check connection finish - device {0} - error -{1}", deviceName, ex.Message);
                        // Exception occurred: Log call stacks
                        string sCallerMethodName = new System.Diagnostics.StackFrame().GetMethod().Name;
                        // Log exception
                        LogDebugMsg("Exception occurred in {0}: {1}", sCallerMethodName, ex.Message);
                        fSearchResult = false;
                    }
                    finally
                    {
                        // Disconnect to device
                        // Necessary, because if device is not reachable, the whole search procedure aborts!
                        // If no disconnection after an connection error, communication gets blocked
                        if (devMgmnt != null)
                        {
                            // Disconnect runs in every case, including a failed Connect, before
                            // the management object is disposed.
                            devMgmnt.Disconnect();
                            LogDebugMsg("Disconnect");
                        }
                    }
                }

                // Stop communication
                LogDebugMsg("Stop communication" + Environment.NewLine);
            }
            else
            {
                LogErrorMsg("Check individual address - device {0}", deviceName);
            }

            return fSearchResult;
        }

        /// <summary>
        /// Erstellt einen KNX IDeviceManagement Objekt des aktuellen DALI-Gateway und überprüft auf Null
        /// </summary>
        /// <returns>IDeviceManagement für die Kommunikation mit dem DALI-Gateway</returns>
        public IDeviceManagement CreateDeviceManagement()
        {
            // The returned object is owned by the caller, who must Disconnect and dispose it.
            // SetProjectDeviceId does this with a using block.
            return CreateDeviceManagement(m_device);
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread. A missing worker, missing args or an already pending
        /// cancel returns false without touching the device. Every other failure is logged and
        /// rethrown to the caller.
        /// </summary>
        public bool DoCommissionDaliDevicesInGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs)
        {
            if (_worker == null)
            {
                return false;
            }

            if (_worker.CancellationPending)
            {
                return false;
            }

            if (_eventArgs == null)
            {
                return false;
            }

            // The worker argument must be a CommissionDaliDevicesWorkerArgs. Any other type leaves
            // argsWorker null, and the next line then throws.
            var argsWorker = _eventArgs.Argument as CommissionDaliDevicesWorkerArgs;
            var device = argsWorker.Device;
            var eDaliSystem = argsWorker.DaliSystem;
            var fCompatibilityMode = argsWorker.CompatibilityMode;
            var fPartialCommissioning = argsWorker.PartialCommissioning;
            var devCom = argsWorker.DeviceCommunication;

            var daliAssignmentManager = argsWorker.DaliAssignmentManager;
            var daliRealDeviceManager = daliAssignmentManager.RealDeviceManager;
            var daliVirtualDeviceManager = daliAssignmentManager.VirtualDeviceManager;

            // Return value
            bool fSuccessful = true;

            // Local variables
            string sWorkerInfo = string.Empty;
            var sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);

            var dtCommissioningBegin = DateTime.MinValue;
            var dtCommissioningEnd = DateTime.MinValue;
            var dtWriteDeviceTypes = DateTime.MinValue;
            var dtWriteSubInfos = DateTime.MinValue;
            var dtWriteLongAddresses = DateTime.MinValue;
            var dtWriteGroupAssignments = DateTime.MinValue;

            // Show workerInfo in ViewModel
            sWorkerInfo = string.Format(sDaliSystemPrefix + "Commissioning of DALI devices for {0} {1}", device.IndividualAddressString, device.Name);

            // Log as information
            LogInfoMsg(sWorkerInfo);

            try
            {
                using (var devMgmnt = m_project.Root.CreateDeviceManagement(device, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        // Start communication
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtCommissioningBegin = DateTime.Now;

                        // The connect and hardware-type check sit outside the inner try. Their
                        // exceptions reach the generic catch and are logged as "Connecting DALI
                        // gateway" errors, not as commissioning failures.
                        TryConnectAndCheckDevice(devMgmnt);

                        ShowDebugMsgDeviceManagementInfo(devMgmnt);

                        bool tryLock = false;
                        try
                        {
                            LogInfoMsg(sDaliSystemPrefix + "Commissioning of DALI devices...");

                            // Local variables to store commission parameter
                            // dicDaliDeviceTypeAndSubInfoListWithEvgNumber dicLongAddressesWithEvgNumber and other are useful for checking after search operation if database is changed. So we know what has been changed.
                            var dicDaliDeviceTypeAndSubInfoListWithEvgNumber = new Dictionary<int, List<EnumDaliDeviceType>>();

                            var dicSubInfosOfDaliDeviceTypesWithEvgNumber = new Dictionary<int, List<SubInformationOfDaliDeviceType>>();

                            var dicLongAddressesWithEvgNumber = new Dictionary<int, uint>();

                            // All three dictionaries are keyed by EVG number and filled from the
                            // stored real devices. They are written to the gateway in the order
                            // device types, sub infos, long addresses.
                            daliRealDeviceManager.FillFoundRealDevicesLists(ref dicDaliDeviceTypeAndSubInfoListWithEvgNumber, ref dicSubInfosOfDaliDeviceTypesWithEvgNumber, ref dicLongAddressesWithEvgNumber);

                            int nCountOfDaliDevices = dicDaliDeviceTypeAndSubInfoListWithEvgNumber.Count;

                            // The idle check comes before the lock request, so a system still busy
                            // with another function is rejected without taking its lock.
                            if (!GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt))
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            // tryLock stays false until the lock is granted, so the finally block
                            // releases only a lock this call actually holds.
                            tryLock = GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);
                            if (!tryLock)
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // Show progress in ViewModel
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.CommissionDaliEvgs);

                            // Cancellation is checked before each write step. A cancel skips the
                            // remaining writes but still reports DaliEvgsCompleted, then marks the
                            // worker result as cancelled and returns false.
                            if (!_worker.CancellationPending)
                            {
                                // Show progress in ViewModel
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteDaliDeviceTypes);
                                dtWriteDeviceTypes = DateTime.Now;
                                GatewayFunctions.GetDaliSystem(eDaliSystem).SetDeviceTypesOfDaliDevices(devMgmnt, dicDaliDeviceTypeAndSubInfoListWithEvgNumber);
                            }

                            if (!_worker.CancellationPending)
                            {
                                // Show progress in ViewModel
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteSubInfoOfDaliDeviceTypes);
                                dtWriteSubInfos = DateTime.Now;
                                GatewayFunctions.GetDaliSystem(eDaliSystem).SetDeviceSubInfoOfDaliDevices(devMgmnt, dicSubInfosOfDaliDeviceTypesWithEvgNumber);
                            }

                            if (!_worker.CancellationPending)
                            {
                                // Show progress in ViewModel
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteDaliLongAddresses);
                                dtWriteLongAddresses = DateTime.Now;
                                GatewayFunctions.GetDaliSystem(eDaliSystem).SetLongAdressesOfDaliDevices(devMgmnt, dicLongAddressesWithEvgNumber);
                            }

                            if (!_worker.CancellationPending)
                            {
                                // Update short addresses of DALI EVGs
                                if (fCompatibilityMode || fPartialCommissioning)
                                {
                                    foreach (var virtualDevice in daliRealDeviceManager.GetEnumerableOfDaliRealDevices())
                                    {
                                        var evgShortAddress = virtualDevice.GetShortAddressForAssignment();

                                        if (virtualDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                                        {
                                            // Show progress in ViewModel
                                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgShortAddressAssignments, evgShortAddress);
                                            var functionState = GatewayFunctions.GetDaliSystem(eDaliSystem).UpdateEvgShortAddressAssigments(devMgmnt, evgShortAddress, fCompatibilityMode);

                                            // If communication was canceled no error will be raised (next query of function state will return 'Unknown')
                                            if (!_worker.CancellationPending && functionState != EnumFunctionState.Complete)
                                            {
                                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't update EVG short address assignments for DALI system {0}]", (int)eDaliSystem));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    byte evgShortAddress = 0xFF;
                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgShortAddressAssignments, evgShortAddress);
                                    var functionState = GatewayFunctions.GetDaliSystem(eDaliSystem).UpdateEvgShortAddressAssigments(devMgmnt, evgShortAddress, fCompatibilityMode);

                                    // If communication was canceled no error will be raised (next query of function state will return 'Unknown')
                                    if (!_worker.CancellationPending && functionState != EnumFunctionState.Complete)
                                    {
                                        throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't update EVG short address assignments for DALI system {0}]", (int)eDaliSystem));
                                    }
                                }
                            }

                            // Performance parameter
                            dtWriteGroupAssignments = DateTime.Now;

                            // Show progress in ViewModel
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.DaliEvgsCompleted);

                            // Show workerInfo in ViewModel
                            sWorkerInfo = string.Format(sDaliSystemPrefix + "Result of DALI commissioning for {0} {1}.", device.IndividualAddressString, device.Name);
                            LogInfoMsg(sWorkerInfo);

                            if (!_worker.CancellationPending)
                            {
                                // Show workerInfo in ViewModel
                                sWorkerInfo = string.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} completed", device.IndividualAddressString, device.Name);
                                LogInfoMsg(sWorkerInfo);
                            }
                            else
                            {
                                _eventArgs.Cancel = true;

                                // Show workerInfo in ViewModel
                                sWorkerInfo = string.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} canceled", device.IndividualAddressString, device.Name);
                                LogInfoMsg(sWorkerInfo);

                                fSuccessful = false;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Every failure inside the locked section, including cancellation and
                            // not-idle errors, is wrapped so the outer catch logs it as
                            // "commissioning failed".
                            throw new GatewayFunctionException(ex);
                        }
                        finally
                        {
                            // An exception thrown while releasing the lock replaces any exception
                            // already propagating from the try block.
                            if (tryLock)
                            {
                                try
                                {
                                    GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (System.Exception ex)
                                {
                                    throw new GatewayFunctionException(ex);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "DALI commissioning for {0} {1} failed: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            // Disconnect runs before the using block disposes devMgmnt, on success
                            // and on every exception path.
                            devMgmnt.Disconnect();
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }

                // Stop communication
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (System.Exception exception)
            {
                // Log exception
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exception.Message);

                throw exception;
            }

            // This is reached only without an exception. The timestamps of skipped steps remain
            // DateTime.MinValue.
            CalculateAndShowPerformanceInfoCommissioning(eDaliSystem, dtCommissioningBegin, dtWriteDeviceTypes, dtWriteSubInfos, dtWriteLongAddresses, dtWriteGroupAssignments);

            return fSuccessful;
        }

        /// <summary>
        /// Same pattern as DoCommissionDaliDevicesInGateway, except it writes group assignment
        /// tables and then updates EVG group assignments.
        /// </summary>
        public bool DoCommissionDaliGroupsInGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs)
        {
            if (_worker == null)
            {
                return false;
            }

            if (_worker.CancellationPending)
            {
                return false;
            }

            if (_eventArgs == null)
            {
                return false;
            }

            var argsWorker = _eventArgs.Argument as CommissionDaliDevicesWorkerArgs;
            var device = argsWorker.Device;
            var databaseManager = argsWorker.DatabaseManager;
            var eDaliSystem = argsWorker.DaliSystem;
            var fCompatibilityMode = argsWorker.CompatibilityMode;
            var fPartialCommissioning = argsWorker.PartialCommissioning;
            var devCom = argsWorker.DeviceCommunication;

            var daliAssignmentManager = argsWorker.DaliAssignmentManager;
            var daliRealDeviceManager = daliAssignmentManager.RealDeviceManager;
            var daliVirtualDeviceManager = daliAssignmentManager.VirtualDeviceManager;

            // Return value
            bool fSuccessful = true;

            // Local variables
            string sWorkerInfo = string.Empty;
            string sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);

            var dtCommissioningBegin = DateTime.MinValue;
            var dtCommissioningEnd = DateTime.MinValue;
            var dtWriteGroupAssignments = DateTime.MinValue;

            // Show workerInfo in ViewModel
            sWorkerInfo = string.Format(sDaliSystemPrefix + "Commissioning of DALI groups for {0} {1}", device.IndividualAddressString, device.Name);

            // Log as information
            LogInfoMsg(sWorkerInfo);

            try
            {
                using (var devMgmnt = m_project.Root.CreateDeviceManagement(device, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        // Start communication
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtCommissioningBegin = DateTime.Now;

                        TryConnectAndCheckDevice(devMgmnt);

                        ShowDebugMsgDeviceManagementInfo(devMgmnt);

                        bool tryLock = false;
                        try
                        {
                            LogInfoMsg(sDaliSystemPrefix + "Commissioning of DALI groups...");

                            // Local variables to store commission parameter
                            var listToWrite = new List<GroupAssignmentTable>();

                            // listToWrite holds only the tables from the virtual device manager.
                            // listAllGroupAssigments is the full set from the database, and both
                            // are passed to SetGroupAssignments.
                            daliVirtualDeviceManager.FillGroupAssigmentsList(ref listToWrite);

                            var listAllGroupAssigments = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).DaliCommissioning.Groups.GroupAssignments;

                            int nCountOfDaliDevices = listToWrite.Count;

                            if (!GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt))
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            tryLock = GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);
                            if (!tryLock)
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // Show progress in ViewModel
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.CommissionDaliEvgs);

                            if (!_worker.CancellationPending)
                            {
                                // Show progress in ViewModel
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteGroupAssignmentTables);
                                dtWriteGroupAssignments = DateTime.Now;
                                // The group tables are written before the EVGs are told to update
                                // their group assignments. The update step relies on these tables
                                // already being in the gateway.
                                GatewayFunctions.GetDaliSystem(eDaliSystem).SetGroupAssignments(devMgmnt, listToWrite, listAllGroupAssigments);
                            }

                            if (!_worker.CancellationPending)
                            {
                                // Update group assigments to real EVG-devices
                                // Note: Address by specific EVG
                                if (fCompatibilityMode || fPartialCommissioning)
                                {
                                    foreach (var realDevice in daliRealDeviceManager.GetEnumerableOfDaliRealDevices())
                                    {
                                        var evgShortAddress = realDevice.GetShortAddressForAssignment();

                                        if (realDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                                        {
                                            // Show progress in ViewModel
                                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgGroupAssignments, evgShortAddress);
                                            var functionState = GatewayFunctions.GetDaliSystem(eDaliSystem).UpdateEvgGroupAssigments(devMgmnt, evgShortAddress);

                                            // If communication was canceled no error will be raised (next query of function state will return 'Unknown')
                                            if (!_worker.CancellationPending && functionState != EnumFunctionState.Complete)
                                            {
                                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't update EVG group assignments for DALI system {0}]", (int)eDaliSystem));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    byte evgShortAddress = 0xFF;
                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgGroupAssignments, evgShortAddress);
                                    var functionState = GatewayFunctions.GetDaliSystem(eDaliSystem).UpdateEvgGroupAssigments(devMgmnt, evgShortAddress);

                                    // If communication was canceled no error will be raised (next query of function state will return 'Unknown')
                                    if (!_worker.CancellationPending && functionState != EnumFunctionState.Complete)
                                    {
                                        throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't update EVG group assignments for DALI system {0}]", (int)eDaliSystem));
                                    }
                                }
                            }

                            // Performance parameter
                            dtCommissioningEnd = DateTime.Now;

                            // Show progress in ViewModel
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.DaliGroupsCompleted);

                            // Show workerInfo in ViewModel
                            sWorkerInfo = string.Format(sDaliSystemPrefix + "Result of DALI commissioning for {0} {1}.", device.IndividualAddressString, device.Name);
                            LogInfoMsg(sWorkerInfo);

                            if (!_worker.CancellationPending)
                            {
                                // Show workerInfo in ViewModel
                                sWorkerInfo = string.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} completed", device.IndividualAddressString, device.Name);
                                LogInfoMsg(sWorkerInfo);
                            }
                            else
                            {
                                _eventArgs.Cancel = true;

                                // Show workerInfo in ViewModel
                                sWorkerInfo = string.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} canceled", device.IndividualAddressString, device.Name);
                                LogInfoMsg(sWorkerInfo);

                                fSuccessful = false;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw new GatewayFunctionException(ex);
                        }
                        finally
                        {
                            if (tryLock)
                            {
                                try
                                {
                                    GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (System.Exception ex)
                                {
                                    throw new GatewayFunctionException(ex);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "DALI commissioning for {0} {1} failed: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect();
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }

                // Stop communication
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (System.Exception exception)
            {
                // Log exception
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exception.Message);

                throw exception;
            }

            CalculateAndShowPerformanceInfoCommissioningGroups(eDaliSystem, dtCommissioningBegin, dtWriteGroupAssignments, dtCommissioningEnd);

            return fSuccessful;
        }

        /// <summary>
        /// Results are appended to _liDaliDevices, which must already be allocated. _countedDevices
        /// is replaced by the search result and is null when the search ends in neither Complete
        /// nor Error.
        /// </summary>
        public bool DoSearchForDaliDevices(BackgroundWorker _worker, DoWorkEventArgs _eventArgs, ref List<IDaliRealDevice> _liDaliDevices, ref CSCountOfDaliDevices _countedDevices)
        {
            if (_worker == null)
            {
                return false;
            }

            if (_worker.CancellationPending)
            {
                return false;
            }

            if (_eventArgs == null)
            {
                return false;
            }

            // The worker argument must be a LoadDaliRealDevicesFromGatewayWorkerArgs.
            var argsWorker = _eventArgs.Argument as LoadDaliRealDevicesFromGatewayWorkerArgs;
            var device = argsWorker.Device;
            var databaseManager = argsWorker.DatabaseManager;
            var eDaliSystem = argsWorker.DaliSystem;
            var fCompatibilityMode = argsWorker.CompatibilityMode;
            var fPartialCommissioning = argsWorker.PartialCommissioning;
            var fAdaptionBrightness = argsWorker.AdaptionBrightness;

            // Local variables
            if (!CheckIndividualAddressOfDevice(device))
            {
                return false;
            }

            bool fSuccessful = true;

            var dtSearchBegin = DateTime.MinValue;
            var dtSearchSearching = DateTime.MinValue;
            var dtSearchGetLongaddresses = DateTime.MinValue;
            var dtSearchGetDeviceInfo = DateTime.MinValue;
            var dtSearchGetSubInfo = DateTime.MinValue;
            var dtSearchCreatingDevices = DateTime.MinValue;
            var dtSearchEnd = DateTime.MinValue;

            var eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(eDaliSystem);

            var sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);
            var sWorkerInfo = sDaliSystemPrefix + string.Format("Search DALI EVGs for {0} {1}", device.IndividualAddressString, device.Name);
            LogInfoMsg(sWorkerInfo);

            try
            {
                using (var devMgmnt = m_project.Root.CreateDeviceManagement(device, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        // Start communication
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtSearchBegin = DateTime.Now;

                        TryConnectAndCheckDevice(devMgmnt);

                        ShowDebugMsgDeviceManagementInfo(devMgmnt);

                        LogDebugMsg(sDaliSystemPrefix + "Check project device ids...");
                        var lProjectDeviceId = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).ProjectDeviceId;
                        // The project device id check runs before the idle check and the lock, so
                        // a foreign project id stops the operation without locking the DALI
                        // system.
                        GatewayFunctions.GetDaliSystem(eDaliSystem).CheckProjectDeviceIds(devMgmnt, lProjectDeviceId);

                        bool tryLock = false;
                        try
                        {
                            LogDebugMsg(sDaliSystemPrefix + "Search DALI EVGs...");

                            if (!GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt))
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            tryLock = GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);
                            if (!tryLock)
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // Show progress in ViewModel
                            ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.SearchDaliEvgs, _countedDevices.AllDevices, _countedDevices.NewDevices);

                            if (!_worker.CancellationPending)
                            {
                                dtSearchSearching = DateTime.Now;
                                // Search for DALI EVGs
                                // ===================
                                var nCountOfFoundDeviceDevices = 0;
                                var fSearchError = false;
                                // SearchDaliEvgs throws OperationCanceledException when the
                                // gateway stops changing, and GatewayFunctionReportsErrorException
                                // when it reports an error. Both are wrapped at the catch below.
                                _countedDevices = SearchDaliEvgs(_worker, devMgmnt, eDaliSystem, fCompatibilityMode, fPartialCommissioning, fAdaptionBrightness);
                                if (null != _countedDevices)
                                {
                                    nCountOfFoundDeviceDevices = _countedDevices.AllDevices;
                                }
                                else
                                {
                                    fSearchError = true;
                                }

                                // This block is also entered with zero found devices when partial
                                // commissioning is on, so the long addresses are still read.
                                if (!fSearchError && ((nCountOfFoundDeviceDevices > 0) | fPartialCommissioning))
                                {
                                    // Read DALI EVG long addresses
                                    // ===================
                                    Dictionary<int, uint> dicLongAddressesWithEvgNumber = null;
                                    Dictionary<int, List<EnumDaliDeviceType>> dicDaliDeviceTypeAndSubInfoListWithEvgNumber = null;
                                    Dictionary<int, List<SubInformationOfDaliDeviceType>> dicSubInfosOfDaliDeviceTypesWithEvgNumber = null;

                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.ReadDaliLongAddresses, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchGetLongaddresses = DateTime.Now;
                                        // Log debug
                                        LogDebugMsg(sDaliSystemPrefix + "Reading EVGs long addresses");

                                        // The long addresses come from the gateway's own table
                                        // keyed by EVG number, not from the search counts. The
                                        // later count comparison can therefore differ.
                                        dicLongAddressesWithEvgNumber = CSPropertyAccessDaliSystem.GetLongAdressesOfDaliDevices(m_log, devMgmnt, eIntObjectDaliSystem);
                                    }

                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.ReadDaliDeviceTypes, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchGetDeviceInfo = DateTime.Now;
                                        // Log debug
                                        LogDebugMsg(sDaliSystemPrefix + "Reading EVGs device types");

                                        // Device types are read only for EVG numbers present in
                                        // the long-address dictionary.
                                        dicDaliDeviceTypeAndSubInfoListWithEvgNumber = CSPropertyAccessDaliSystem.GetDeviceTypesOfDaliDevices(m_log, devMgmnt, eIntObjectDaliSystem, dicLongAddressesWithEvgNumber);
                                    }

                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.ReadSubInfoOfDaliDeviceTypes, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchGetSubInfo = DateTime.Now;
                                        // Log debug
                                        LogDebugMsg(sDaliSystemPrefix + "Reading EVGs sub infos");

                                        dicSubInfosOfDaliDeviceTypesWithEvgNumber = CSPropertyAccessDaliSystem.GetDeviceSubInfoOfDaliDevices(m_log, devMgmnt, eIntObjectDaliSystem, dicDaliDeviceTypeAndSubInfoListWithEvgNumber);
                                    }

                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.CreateDaliRealDevices, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchCreatingDevices = DateTime.Now;
                                        // Create new DALI device
                                        foreach (var keyValuePair in dicLongAddressesWithEvgNumber)
                                        {
                                            int nEvgNumber = keyValuePair.Key;
                                            uint nLongAddress = keyValuePair.Value;
                                            // The EVG number becomes the short address by an
                                            // unchecked cast, which keeps only the low byte. For
                                            // example, 3 becomes 0x03.
                                            var bShortAddress = (byte)nEvgNumber;

                                            // Local variables
                                            bool fConvertSuccessful = false;

                                            List<IDaliDeviceTypeAndSubInfo> liDaliDeviceTypeAndSubInfos = null;

                                            List<EnumDaliDeviceType> liDaliDeviceTypes = null;
                                            List<SubInformationOfDaliDeviceType> liDaliDeviceTypeSubInfos = null;

                                            // Check if for every EVG number DALI type AND SUBINFO do exist
                                            if (dicDaliDeviceTypeAndSubInfoListWithEvgNumber.TryGetValue(nEvgNumber, out liDaliDeviceTypes) && dicSubInfosOfDaliDeviceTypesWithEvgNumber.TryGetValue(nEvgNumber, out liDaliDeviceTypeSubInfos))
                                            {
                                                liDaliDeviceTypeAndSubInfos = DaliRealDevice.CreateListDaliDeviceTypeAndSubInfos(liDaliDeviceTypes, liDaliDeviceTypeSubInfos);
                                                if (liDaliDeviceTypeAndSubInfos != null)
                                                {
                                                    fConvertSuccessful = true;
                                                }
                                            }

                                            if (fConvertSuccessful)
                                            {
                                                // New devices start with id UInt32.MaxValue, an
                                                // empty name and function, and dcsNotCommissioned.
                                                // The database entries are not touched here.
                                                uint lDeviceId = UInt32.MaxValue;

                                                var sDeviceName = String.Empty;
                                                var sDeviceFunction = String.Empty;

                                                IDaliRealDevice newDaliRealDevice = new DaliRealDevice(sDeviceName, lDeviceId, bShortAddress, nLongAddress, EnumDaliDeviceCommissioningState.dcsNotCommissioned, sDeviceFunction, 0, liDaliDeviceTypeAndSubInfos);
                                                _liDaliDevices.Add(newDaliRealDevice);

                                                LogDebugMsg(sDaliSystemPrefix + "Real DALI device created - No.: -, Name: -, SA: 0x{0:X2}, LA: 0x{1:X6}", newDaliRealDevice.ShortAddress, newDaliRealDevice.LongAddress);
                                            }
                                        }

                                        // Write search results to parameter files
                                        CheckAndUpdateDataOfDeviceSearch(databaseManager, eDaliSystem, dicLongAddressesWithEvgNumber, dicDaliDeviceTypeAndSubInfoListWithEvgNumber, dicSubInfosOfDaliDeviceTypesWithEvgNumber);

                                        // The mismatch is only a warning, because dropped entries
                                        // or a partial search can make the created list differ
                                        // from the gateway's count.
                                        if (_liDaliDevices.Count != _countedDevices.AllDevices)
                                        {
                                            LogWarningMsg(sDaliSystemPrefix + "Invalid result of EVGs search. Number of found EVGs != Number of valid long addresses! (Partial commissioning active: '{0}')", fPartialCommissioning);
                                        }
                                    }

                                    dtSearchEnd = DateTime.Now;

                                    // Show progress in ViewModel
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.Completed, _countedDevices.AllDevices, _countedDevices.NewDevices);
                                }

                                if (!fSearchError)
                                {
                                    // Log workerInfo
                                    sWorkerInfo = sDaliSystemPrefix + string.Format("Result of search for DALI EVGs for {0} {1}. Number of all EVGs: {2}; Number of new EVGs: {3}", device.IndividualAddressString, device.Name, _countedDevices.AllDevices, _countedDevices.NewDevices);
                                    LogInfoMsg(sWorkerInfo);

                                    if (!_worker.CancellationPending)
                                    {
                                        // Log workerInfo
                                        sWorkerInfo = sDaliSystemPrefix + string.Format("Search for DALI EVGs for {0} {1} completed", device.IndividualAddressString, device.Name);
                                        LogInfoMsg(sWorkerInfo);
                                    }
                                    else
                                    {
                                        _eventArgs.Cancel = true;

                                        // Log workerInfo
                                        sWorkerInfo = sDaliSystemPrefix + string.Format("Search for DALI EVGs for {0} {1} canceled", device.IndividualAddressString, device.Name);
                                        LogInfoMsg(sWorkerInfo);

                                        fSuccessful = false;
                                    }
                                }
                                else
                                {
                                    // A search error also sets Cancel, so the worker's completion
                                    // sees the run as cancelled while the method returns false.
                                    _eventArgs.Cancel = true;

                                    // Log workerInfo
                                    var sErrorMsg = "Error occurred while searching for DALI EVGs for {0} {1}";
                                    sWorkerInfo = sDaliSystemPrefix + string.Format(sErrorMsg, device.IndividualAddressString, device.Name);
                                    LogErrorMsg(sWorkerInfo);

                                    fSuccessful = false;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw new GatewayFunctionException(ex);
                        }
                        finally
                        {
                            if (tryLock)
                            {
                                try
                                {
                                    GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (System.Exception ex)
                                {
                                    throw new GatewayFunctionException(ex);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Search DALI devices for {0} {1} failed: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect();
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }

                // Stop communication
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (System.Exception exception)
            {
                // Log exception
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exception.Message);

                throw exception;
            }

            // This is skipped when an exception is thrown. Steps not reached keep
            // DateTime.MinValue.
            CalculateAndShowPerformanceInfoDeviceSearch(eDaliSystem, dtSearchBegin, dtSearchSearching, dtSearchGetLongaddresses, dtSearchGetDeviceInfo, dtSearchGetSubInfo, dtSearchCreatingDevices, dtSearchEnd);

            return fSuccessful;
        }

        /// <summary>
        /// Sensor counterpart of DoSearchForDaliDevices. _liDaliSensors must be allocated, and
        /// _countedSensors must be non-null on entry.
        /// </summary>
        public bool DoSearchForDaliSensors(BackgroundWorker _worker, DoWorkEventArgs _eventArgs, ref List<IDaliRealSensor> _liDaliSensors, ref CSCountOfDaliSensors _countedSensors)
        {
            if (_worker == null)
            {
                return false;
            }

            if (_worker.CancellationPending)
            {
                return false;
            }

            if (_eventArgs == null)
            {
                return false;
            }

            // The worker argument must be a LoadDaliRealSensorsFromGatewayWorkerArgs.
            var argsWorker = _eventArgs.Argument as LoadDaliRealSensorsFromGatewayWorkerArgs;
            var device = argsWorker.Device;
            var databaseManager = argsWorker.DatabaseManager;
            var eDaliSystem = argsWorker.DaliSystem;
            var fPartialCommissioning = argsWorker.PartialCommissioning;

            // Local variables
            if (!CheckIndividualAddressOfDevice(device))
            {
                return false;
            }

            bool fSuccessful = true;

            var dtSearchBegin = DateTime.MinValue;
            var dtSearchSearching = DateTime.MinValue;
            var dtSearchGetLongaddresses = DateTime.MinValue;
            var dtSearchGetSensorInstanceInfo = DateTime.MinValue;
            var dtSearchGetSubInfo = DateTime.MinValue;
            var dtSearchCreatingSensors = DateTime.MinValue;
            var dtSearchEnd = DateTime.MinValue;

            var eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(eDaliSystem);

            var sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);
            var sWorkerInfo = sDaliSystemPrefix + string.Format("Search DALI-2 sensors for {0} {1}", device.IndividualAddressString, device.Name);
            LogInfoMsg(sWorkerInfo);

            try
            {
                using (var devMgmnt = m_project.Root.CreateDeviceManagement(device, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        // Start communication
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtSearchBegin = DateTime.Now;

                        TryConnectAndCheckDevice(devMgmnt);

                        ShowDebugMsgDeviceManagementInfo(devMgmnt);

                        LogDebugMsg(sDaliSystemPrefix + "Check project device ids...");
                        var lProjectDeviceId = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).ProjectDeviceId;
                        GatewayFunctions.GetDaliSystem(eDaliSystem).CheckProjectDeviceIds(devMgmnt, lProjectDeviceId);

                        bool tryLock = false;
                        try
                        {
                            LogDebugMsg(sDaliSystemPrefix + "Search DALI-2 sensors...");

                            if (!GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt))
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            tryLock = GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);
                            if (!tryLock)
                            {
                                throw new System.InvalidOperationException(string.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // Show progress in ViewModel
                            ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.SearchDaliControlDevices, _countedSensors.AllSensors, _countedSensors.NewSensors);

                            if (!_worker.CancellationPending)
                            {
                                dtSearchSearching = DateTime.Now;

                                // Search for DALI-2 control devices AKA sensors
                                // ===================
                                var nCountOfFoundSensors = 0;
                                var fSearchError = false;
                                _countedSensors = SearchDaliControlDevices(_worker, devMgmnt, eDaliSystem, fPartialCommissioning);
                                if (null != _countedSensors)
                                {
                                    nCountOfFoundSensors = _countedSensors.AllSensors;
                                }
                                else
                                {
                                    fSearchError = true;
                                }

                                if (!fSearchError && ((nCountOfFoundSensors > 0) | fPartialCommissioning))
                                {
                                    // Read DALI-2 control device AKA DALI-2 sensor long addresses
                                    // ===================
                                    Dictionary<int, uint> dicLongAddressesWithSensorNumber = null;
                                    Dictionary<int, List<EnumDaliSensorInstanceType>> dicDaliSensorInstanceTypesWithSensorNumber = null;
                                    Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber = null;

                                    // Show progress in ViewModel
                                    ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.ReadDaliLongAddresses, _countedSensors.AllSensors, _countedSensors.NewSensors);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchGetLongaddresses = DateTime.Now;

                                        // Log debug
                                        LogDebugMsg(sDaliSystemPrefix + "Reading sensor long addresses");

                                        dicLongAddressesWithSensorNumber = CSPropertyAccessDaliSystem.GetLongAdressesOfDaliControlDevices(m_log, devMgmnt, eIntObjectDaliSystem);
                                    }

                                    // Show progress in ViewModel
                                    ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.ReadDaliControlDeviceInstanceTypes, _countedSensors.AllSensors, _countedSensors.NewSensors);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchGetSensorInstanceInfo = DateTime.Now;

                                        // Log debug
                                        LogDebugMsg(sDaliSystemPrefix + "Reading sensor instance types");

                                        dicDaliSensorInstanceTypesWithSensorNumber = CSPropertyAccessDaliSystem.GetTypesOfDaliControlDeviceInstances(m_log, devMgmnt, eIntObjectDaliSystem, dicLongAddressesWithSensorNumber);
                                    }

                                    // Show progress in ViewModel
                                    ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.ReadSubInfoOfDaliControlDeviceInstanceTypes, _countedSensors.AllSensors, _countedSensors.NewSensors);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchGetSubInfo = DateTime.Now;

                                        // Log debug
                                        LogDebugMsg(sDaliSystemPrefix + "Reading sensor instance sub infos");

                                        dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber = CSPropertyAccessDaliSystem.GetSubInfoOfDaliControlDeviceInstances(m_log, devMgmnt, eIntObjectDaliSystem, dicDaliSensorInstanceTypesWithSensorNumber);
                                    }

                                    // Show progress in ViewModel
                                    ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.CreateDaliRealSensors, _countedSensors.AllSensors, _countedSensors.NewSensors);

                                    if (!_worker.CancellationPending && !fSearchError)
                                    {
                                        dtSearchCreatingSensors = DateTime.Now;
                                        // Create new DALI-2 sensor AKA DALI-2 control device
                                        foreach (var keyValuePair in dicLongAddressesWithSensorNumber)
                                        {
                                            int nSensorNumber = keyValuePair.Key;
                                            uint nLongAddress = keyValuePair.Value;
                                            // As for EVGs, the sensor number is cast unchecked to
                                            // a byte short address.
                                            var bShortAddress = (byte)nSensorNumber;

                                            // Local variables
                                            bool fConvertSuccessful = false;

                                            Dictionary<uint, IDaliSensorInstanceTypeAndSubInfo> dicDaliSensorInstanceTypeAndSubInfos = null;

                                            List<EnumDaliSensorInstanceType> liDaliSensorInstanceTypes = null;
                                            List<SubInformationOfDaliSensorInstanceType> liDaliSensorInstanceTypeSubInfos = null;

                                            // Check if for every sensor number DALI-2 sensor instance type AND SUBINFO do exist
                                            if (dicDaliSensorInstanceTypesWithSensorNumber.TryGetValue(nSensorNumber, out liDaliSensorInstanceTypes) && dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber.TryGetValue(nSensorNumber, out liDaliSensorInstanceTypeSubInfos))
                                            {
                                                dicDaliSensorInstanceTypeAndSubInfos = DaliRealSensorInstance.CreateListDaliSensorInstanceTypeAndSubInfos(liDaliSensorInstanceTypes, liDaliSensorInstanceTypeSubInfos);
                                                if (dicDaliSensorInstanceTypeAndSubInfos != null)
                                                {
                                                    fConvertSuccessful = true;
                                                }
                                            }

                                            if (fConvertSuccessful)
                                            {
                                                // Cast to uint, -1 becomes 4294967295, the same id
                                                // value new EVGs get as UInt32.MaxValue.
                                                int nSensorId = -1;

                                                var sDeviceName = string.Empty;
                                                var sDeviceFunction = string.Empty;

                                                IDaliRealSensor newDaliRealSensor = new DaliRealSensor((uint)nSensorId, sDeviceName, sDeviceFunction, bShortAddress, nLongAddress, false);
                                                foreach (var keyValuePairInstance in dicDaliSensorInstanceTypeAndSubInfos)
                                                {
                                                    uint nSensorInstanceNumber = keyValuePairInstance.Key;
                                                    var daliDeviceTypeAndSubInfo = keyValuePairInstance.Value;

                                                    // check if instance is not set to itUnused type
                                                    if (daliDeviceTypeAndSubInfo.DaliSensorInstanceType != EnumDaliSensorInstanceType.itUnused)
                                                    {
                                                        IDaliRealSensorInstance newDaliRealSensorInstance = DaliRealSensorInstance.CreateSensorInstanceWithSensorInstanceTypeAndSubInfo(nSensorInstanceNumber, sDeviceName, daliDeviceTypeAndSubInfo);
                                                        newDaliRealSensor.AddSensorInstance(newDaliRealSensorInstance);

                                                        LogDebugMsg(sDaliSystemPrefix + "Real DALI-2 sensor instance created - No.: {0}, Type: {1:X2}, SubInfo: {2:X4}", newDaliRealSensorInstance.InstanceNumber, (byte)newDaliRealSensorInstance.Type, newDaliRealSensorInstance.SubInformation.RawValue);
                                                    }
                                                }
                                                // The sensor is added even when every instance was
                                                // skipped.
                                                _liDaliSensors.Add(newDaliRealSensor);

                                                LogDebugMsg(sDaliSystemPrefix + "Real DALI-2 sensor created - No.: -, Name: -, SA: 0x{0:X2}, LA: 0x{1:X6}", newDaliRealSensor.ShortAddress, newDaliRealSensor.LongAddress);
                                            }
                                        }

                                        // Write search results to parameter files
                                        CheckAndUpdateDataOfSensorSearch(databaseManager, eDaliSystem, dicLongAddressesWithSensorNumber, dicDaliSensorInstanceTypesWithSensorNumber, dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber);

                                        if (_liDaliSensors.Count != _countedSensors.AllSensors)
                                        {
                                            LogWarningMsg(sDaliSystemPrefix + "Invalid result of sensor search. Number of found sensors != Number of valid long addresses! (Partial commissioning active: '{0}')", fPartialCommissioning);
                                        }
                                    }

                                    dtSearchEnd = DateTime.Now;
                                    // Show progress in ViewModel
                                    ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.Completed, _countedSensors.AllSensors, _countedSensors.NewSensors);
                                }

                                if (!fSearchError)
                                {
                                    // Log workerInfo
                                    sWorkerInfo = sDaliSystemPrefix + string.Format("Result of search for DALI-2 sensors for {0} {1}. Number of all sensors: {2}; Number of new sensors: {3}", device.IndividualAddressString, device.Name, _countedSensors.AllSensors, _countedSensors.NewSensors);
                                    LogInfoMsg(sWorkerInfo);

                                    if (!_worker.CancellationPending)
                                    {
                                        // Log workerInfo
                                        sWorkerInfo = sDaliSystemPrefix + string.Format("Search for DALI-2 sensors for {0} {1} completed", device.IndividualAddressString, device.Name);
                                        LogInfoMsg(sWorkerInfo);
                                    }
                                    else
                                    {
                                        _eventArgs.Cancel = true;

                                        // Log workerInfo
                                        sWorkerInfo = sDaliSystemPrefix + string.Format("Search for DALI-2 sensors for {0} {1} canceled", device.IndividualAddressString, device.Name);
                                        LogInfoMsg(sWorkerInfo);

                                        fSuccessful = false;
                                    }
                                }
                                else
                                {
                                    _eventArgs.Cancel = true;

                                    // Log workerInfo
                                    var sErrorMsg = "Error occurred while searching for DALI-2 sensors for {0} {1}";
                                    sWorkerInfo = sDaliSystemPrefix + string.Format(sErrorMsg, device.IndividualAddressString, device.Name);
                                    LogErrorMsg(sWorkerInfo);

                                    fSuccessful = false;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw new GatewayFunctionException(ex);
                        }
                        finally
                        {
                            if (tryLock)
                            {
                                try
                                {
                                    GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (System.Exception ex)
                                {
                                    throw new GatewayFunctionException(ex);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Search DALI-2 sensors for {0} {1} failed: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", device.IndividualAddressString, device.Name, ex.Message);

                        throw ex;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect();
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }

                // Stop communication
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (System.Exception exception)
            {
                // Log exception
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exception.Message);

                throw exception;
            }

            CalculateAndShowPerformanceInfoSensorSearch(eDaliSystem, dtSearchBegin, dtSearchSearching, dtSearchGetLongaddresses, dtSearchGetSensorInstanceInfo, dtSearchGetSubInfo, dtSearchCreatingSensors, dtSearchEnd);

            return fSuccessful;
        }

        /// <summary>
        /// Read only by UpdateObjectInfoOfDevice to decide whether Dali2 is queried.
        /// </summary>
        private bool HasSecondDaliSystem()
        {
            return m_fHasSecondDaliSystem;
        }

        /// <summary>
        /// Legt die max. Länge des an das Device zu schickenden Telegramms in Abhängigkeit der genutzten
        /// Schnittstelle fest. Um die max. nutzbare Telegrammlänge festlegen zu können, muss das Gerät
        /// erreichbar sein (vorher aufrufen von LoadDeviceDescriptor() erforderlich).
        /// </summary>
        /// <param name="_devMgmnt">Ist das Gerätemanagement.</param>
        /// <param name="_nMaxUsableApduLengthApp">Ist die vom Programm genutzte max. Telegrammlänge.</param>
        /// <param name="_sError">Gibt ggf. den Fehlertext zurück, falls nicht Erfolg vermeldet wird</param>
        public bool SetMaxUsableApduLengthToDevice(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt, int _nMaxUsableApduLengthApp, ref string _sError)
        {
            // Returns false and sets _sError only when the requested length is rejected. On
            // success _sError is left unchanged.
            bool fSuccess = true;

            // Maximal nutzbare ApduLength setzen
            try
            {
                // Set maximal usable apdu length
                _devMgmnt.MaxUsedApduLength = _nMaxUsableApduLengthApp;
            }
            catch (System.Exception ex)
            {
                // Interface is limited of the current sdk implementation
                // Set device default value
                _devMgmnt.MaxUsedApduLength = _devMgmnt.MaxApduLength;
                // Error message to return
                _sError = ex.Message;
                fSuccess = false;
            }

            // Return value
            return fSuccess;
        }

        /// <summary>
        /// Schreibt die Projekt-Geräte-ID für ein DALI-System in den Speicher des Geräts.
        /// </summary>
        /// <param name="_eDaliSystem">Gibt das DALI-System im Gerät an.</param>
        /// <param name="_lProjectDeviceId">Ist die zu setztende Projekt-Geräte-ID.</param>
        public bool SetProjectDeviceId(EnumDaliSystem _eDaliSystem, UInt64 _lProjectDeviceId)
        {
            // Return value
            bool fSuccess = false;

            // The prefix alone serves as the log text for every message in this method.
            string sWorkerInfo = GetDaliSystemPrefix(_eDaliSystem);

            try
            {
                using (var devMgmnt = CreateDeviceManagement())
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        // Start communication
                        LogDebugMsg(sWorkerInfo + "Start communication");

                        TryConnectAndCheckDevice(devMgmnt);

                        try
                        {
                            // No idle check or lock is taken before writing the project device id.
                            GatewayFunctions.GetDaliSystem(_eDaliSystem).SetProjectDeviceId(devMgmnt, _lProjectDeviceId);
                            fSuccess = true;
                        }
                        catch (System.Exception ex)
                        {
                            throw new GatewayFunctionException(ex);
                        }
                    }
                    catch (GatewayFunctionException ex)
                    {
                        LogErrorMsg(sWorkerInfo + "Setting project device id failed: {0}", ex.Message);

                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                        LogErrorMsg(sWorkerInfo + "Connecting DALI gateway {0} {1} Error: {2}", m_device.IndividualAddressString, m_device.Name, ex.Message);

                        throw ex;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect();
                            LogDebugMsg("Disconnect");
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Log exception
                LogErrorMsg(sWorkerInfo + "Exception occurred in {0}: {1}", "IDeviceManagement", exception.Message);

                throw exception;
            }

            // Return value
            return fSuccess;
        }

        /// <summary>
        /// Gibt an, ob ein DALI-System im Gerät noch keine Projekt-Geräte-ID hält (0 oder alle Bits gesetzt).
        /// </summary>
        /// <param name="_eDaliSystem">Gibt das DALI-System im Gerät an.</param>
        public bool HasNoProjectDeviceId(EnumDaliSystem _eDaliSystem)
        {
            using (var devMgmnt = CreateDeviceManagement())
            {
                CheckDeviceManagement(devMgmnt);
                try
                {
                    TryConnectAndCheckDevice(devMgmnt);
                    ulong lProjectDeviceId = CSInterfaceObjectDaliSystem.ReadProjectDeviceIdOfDaliSystem(devMgmnt, CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem));
                    return lProjectDeviceId == DbConst.lPROJECT_DEVICE_ID_DEFAULT || lProjectDeviceId == CSInterfaceObjectDaliSystem.lPROJECT_DEVICE_ID_MASK;
                }
                finally
                {
                    devMgmnt.Disconnect();
                }
            }
        }

        /// <summary>
        /// Schreibt die Projekt-Geräte-ID des Projekts für ein DALI-System in das Gerät; hat das Projekt noch keine, wird sie
        /// zuvor erzeugt und in den Parametern des DALI-Systems gespeichert.
        /// </summary>
        /// <param name="_eDaliSystem">Gibt das DALI-System im Gerät an.</param>
        /// <param name="_databaseManager">Hält die Parameter des DALI-Systems.</param>
        public bool SetProjectDeviceId(EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager)
        {
            var parameterDaliSystem = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem);
            if (parameterDaliSystem.ProjectDeviceId == DbConst.lPROJECT_DEVICE_ID_DEFAULT)
            {
                parameterDaliSystem.ProjectDeviceId = CSInterfaceObjectDaliSystem.GenerateProjectDeviceId();
            }

            return SetProjectDeviceId(_eDaliSystem, parameterDaliSystem.ProjectDeviceId);
        }

        /// <summary>
        /// Aktualisiert die KNX-Objekt Info eines ICSDevice.
        /// </summary>
        /// <param name="_csDevice">Ist das KNX-Device, für das die KNX-Objekt Info aktualisiert werden soll.</param>
        /// <param name="_devMgmnt">Ist das KNX-Device-Management, über welches auf das KNX-Device zugegriffen wird.</param>
        public void UpdateObjectInfoOfDevice(ICSDeviceDaliGateway _csDevice, IDeviceManagement _devMgmnt)
        {
            // Argument exceptions
            if (!IsValidCSDevice(_csDevice))
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_csDevice"));
            }

            if (!IsValidDeviceManagement(_devMgmnt))
            {
                // Function execution error
                throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            // Existing interface objects are cleared first, so repeated calls do not accumulate
            // entries. An exception while reading leaves the info only partly filled.
            _csDevice.Info.ClearInterfaceObjects();

            AddDeviceObjectInfoToDevice(_csDevice, _devMgmnt);

            AddDaliSystemObjectInfoToDevice(_csDevice, _devMgmnt, EnumDaliSystem.Dali1);

            if (HasSecondDaliSystem())
            {
                AddDaliSystemObjectInfoToDevice(_csDevice, _devMgmnt, EnumDaliSystem.Dali2);
            }
        }

        /// <summary>
        /// Überprüft, ob eine individuelle Adresse des Geräts im Projekt definiert ist.
        /// </summary>
        /// <param name="_device">Ist das zu überprüfende KNX-Gerät.</param>
        public static bool CheckIndividualAddressOfDevice(Dratalix.Knx.Ets.Sdk.Project.IDevice _device)
        {
            // Return value
            var fResult = false;

            // Only the presence of an address is checked, not its value.
            if (_device.IndividualAddress.HasValue)
            {
                fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// The error takes priority over the pending flag. Pending without an error gives
        /// ConnectionPending, and no error without pending gives NotConnected.
        /// </summary>
        public static EnumConnectionState GetConnectionState(bool _fIsPending, Exception _exError)
        {
            // Return value
            EnumConnectionState eConnectionState = EnumConnectionState.NotConnected;

            if (_fIsPending && _exError == null)
            {
                eConnectionState = EnumConnectionState.ConnectionPending;
            }
            else if (_exError != null)
            {
                // The checks use "is", so derived exception types map to their base's state. Any
                // type not listed maps to the generic ConnectionError.
                if (_exError is InvalidIndividualAddressException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorInvalidIndividualAddress;
                }
                else if (_exError is NoConnectionAvailableException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorNoConnectionAvailable;
                }
                else if (_exError is NoResponseReceivedException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorNoResponseReceived;
                }
                else if (_exError is InvalidHardwareTypeException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorInvalidHardwareType;
                }
                else if (_exError is InvalidProjectDeviceIdException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorInvalidProjectDeviceId;
                }
                else
                {
                    eConnectionState = EnumConnectionState.ConnectionError;
                }
            }

            return eConnectionState;
        }

        #endregion Public methods

        #region Private methods

        #region Connect, Disconnect

        /// <summary>
        /// Verbindet mit dem KNX-Gerät.
        /// </summary>
        /// <param name="_devMgmnt">Ist das KNX-Geräte Management.</param>
        /// <exception cref="NoResponseReceivedException">Es konnte keine bzw. keine gültige Antwort vom Zielgerät empfangen werden.</exception>
        public void TryConnect(IDeviceManagement _devMgmnt)
        {
            try
            {
                LogDebugMsg("Try to connect");
                _devMgmnt.Connect();
            }
            catch (System.Exception ex)
            {
                LogErrorMsg(ex.Message);
                LogErrorMsg(NoResponseReceivedException.GetMessage());

                // Every Connect failure, whatever its cause, is reported as
                // NoResponseReceivedException with the original as inner exception.
                throw new NoResponseReceivedException(ex);
            }
        }

        /// <summary>
        /// Verbindet mit dem KNX-Gerät und prüft ob die Soll-Hardwareeigenschaften mit den Ist-Hardwareeigenschaften übereinstimmen.
        /// </summary>
        /// <param name="_devMgmnt">Ist das KNX-Geräte Management.</param>
        /// <exception cref="NoResponseReceivedException">Es konnte keine bzw. keine gültige Antwort vom Zielgerät empfangen werden.</exception>
        /// <exception cref="InvalidHardwareTypeException">Ist-Hardwaretyp des Geräts weicht vom Soll-Hardwaretyp ab.</exception>
        public void TryConnectAndCheckDevice(IDeviceManagement _devMgmnt)
        {
            // Connect must succeed before the hardware type can be read. A mismatch then throws
            // InvalidHardwareTypeException.
            TryConnect(_devMgmnt);

            var bThrowExceptionIfDifferent = true;
            CheckHardwareType(_devMgmnt, bThrowExceptionIfDifferent);
        }

        #endregion Connect, Disconnect

        #region Checks

        private void AddDeviceObjectInfoToDevice(ICSDevice _csDevice, IDeviceManagement _devMgmnt)
        {
            var device = _csDevice.Device;

            LogDebugMsg("-------------------------------------------------");
            LogDebugMsg("Device               : {0} {1} {2}", device.IndividualAddressString, device.Description, device.Name);
            LogDebugMsg("-------------------------------------------------");

            LogDebugMsg("Device object (idx)  : {0}", (byte)CSObjectIndex.DeviceObject);

            var nManufacturerId = CSPropertyAccessDevice.ReadPropertyManufacturerId(_devMgmnt);
            var sManufacturerId = string.Format(sFORMAT_2_OCTET_HEX, nManufacturerId);
            LogDebugMsg("Manufacturer id      : {0} ({1})", sManufacturerId, nManufacturerId);

            var baHardwareType = CSPropertyAccessDevice.ReadPropertyHardwareType(_devMgmnt);
            LogDebugMsg("Hardware type        : ", baHardwareType);

            var baSerialNumber = CSPropertyAccessDevice.ReadPropertySerialNumber(_devMgmnt);
            LogDebugMsg("Serial number        : ", baSerialNumber);

            var nVersion = CSPropertyAccessDevice.ReadPropertyVersion(_devMgmnt);
            string sVersion = string.Format(sFORMAT_2_OCTET_HEX, nVersion);
            LogDebugMsg("Version              : {0} ({1})", sVersion, nVersion);

            var baSWVersion = CSPropertyAccessDevice.ReadPropertySwVersion(_devMgmnt);
            LogDebugMsgData("SW-Version           : " , baSWVersion);

            var nSchemaVersion = CSPropertyAccessDevice.ReadPropertySchemaVersion(_devMgmnt);
            string sSchemaVersion = string.Format(sFORMAT_2_OCTET_HEX, nSchemaVersion);
            LogDebugMsg("Schema version       : {0} ({1})", sSchemaVersion, nSchemaVersion);

            // Constructed only after all six reads succeed. A failed read throws and adds nothing
            // for the device object.
            var interfaceObject = new CSInterfaceObjectDevice(nVersion, nManufacturerId, baHardwareType, baSerialNumber, baSWVersion, nSchemaVersion);
            _csDevice.Info.AddInterfaceObjectDevice(interfaceObject);
        }

        private void AddDaliSystemObjectInfoToDevice(ICSDeviceDaliGateway _csDevice, IDeviceManagement _devMgmnt, EnumDaliSystem _eDaliSystem)
        {
            var device = _csDevice.Device;

            LogDebugMsg("-------------------------------------------------");
            LogDebugMsg("Device               : {0} {1} {2}", device.IndividualAddressString, device.Description, device.Name);
            LogDebugMsg("-------------------------------------------------");

            var eIntObjectDali = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem);

            LogDebugMsg("DALI system object (idx)  : {0}", (byte)eIntObjectDali);

            SearchDaliEvgsData searchDaliEvgsData = CSInterfaceObjectDaliSystem.ReadSearchDaliEvgsData(_devMgmnt, eIntObjectDali);
            LogDebugMsg("Search DALI EVG data      : {0}", searchDaliEvgsData.ToString());

            ulong lProjectDeviceId = CSInterfaceObjectDaliSystem.ReadProjectDeviceIdOfDaliSystem(_devMgmnt, eIntObjectDali);
            LogDebugMsg("Project device id         : {0} ({1})", lProjectDeviceId, CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(lProjectDeviceId));

            var interfaceObject = new CSInterfaceObjectDaliSystem((byte)eIntObjectDali, _eDaliSystem, searchDaliEvgsData, lProjectDeviceId);
            _csDevice.Info.AddInterfaceObjectDaliSystem(interfaceObject);
        }

        /// <summary>
        /// This and the next three methods have empty bodies, so the collected timestamps are not
        /// used.
        /// </summary>
        private void CalculateAndShowPerformanceInfoDeviceSearch(EnumDaliSystem _eDaliSystem, DateTime dtSearchBegin, DateTime dtSearchSearching, DateTime dtSearchGetLongaddresses, DateTime dtSearchGetDeviceInfo, DateTime dtSearchGetSubInfo, DateTime dtSearchCreatingDevices, DateTime dtSearchEnd)
        {
        }

        private void CalculateAndShowPerformanceInfoSensorSearch(EnumDaliSystem _eDaliSystem, DateTime dtSearchBegin, DateTime dtSearchSearching, DateTime dtSearchGetLongaddresses, DateTime dtSearchGetSensorInstanceInfo, DateTime dtSearchGetSubInfo, DateTime dtSearchCreatingSensors, DateTime dtSearchEnd)
        {
        }

        private void CalculateAndShowPerformanceInfoCommissioning(EnumDaliSystem _eDaliSystem, DateTime _dtCommissioningBegin, DateTime _dtWriteDeviceTypes, DateTime _dtWriteSubInfos, DateTime _dtWriteLongAddresses, DateTime _dtCommissioningEnd)
        {
        }

        private void CalculateAndShowPerformanceInfoCommissioningGroups(EnumDaliSystem _eDaliSystem, DateTime _dtCommissioningBegin, DateTime _dtWriteGroupAssignments, DateTime _dtCommissioningEnd)
        {
        }

        private void CheckAndUpdateDataOfDeviceSearch(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem,
            Dictionary<int, uint> _dicLongAddressesWithEvgNumber, Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber, Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber)
        {
            // Local variables
            var sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

            var deviceSearch = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem).DaliCommissioning.DeviceSearch;

            // Only a change in the long addresses triggers a write. Types and sub infos are stored
            // together with them, so a type change under unchanged long addresses is not saved.
            if (deviceSearch.HasChangedFoundRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber))
            {
                LogDebugMsg(sDaliSystemPrefix + "Long addresses changed after DALI device search");
                LogDebugMsg(sDaliSystemPrefix + "Update database parameters for DALI device search...");

                // Find additional information to search parameter
                deviceSearch.SetFoundRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber);
                deviceSearch.SetFoundRealDevicesDeviceTypes(_dicDaliDeviceTypesWithEvgNumber);
                deviceSearch.SetFoundRealDevicesSubInfos(_dicSubInfosOfDaliDeviceTypesWithEvgNumber);
            }
            else
            {
                LogDebugMsg(sDaliSystemPrefix + "Long addresses not changed after DALI device search");
            }
        }

        private void CheckAndUpdateDataOfSensorSearch(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem,
            Dictionary<int, uint> _dicLongAddressesWithSensorNumber, Dictionary<int, List<EnumDaliSensorInstanceType>> _dicDaliSensorInstanceTypesWithSensorNumber, Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> _dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber)
        {
            // Local variables
            var sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

            var sensorSearch = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem).DaliCommissioning.SensorSearch;

            // Same rule as the EVG search: instance types and sub infos are saved only when the
            // sensor long addresses changed.
            if (sensorSearch.HasChangedFoundRealSensorsLongAddresses(_dicLongAddressesWithSensorNumber))
            {
                LogDebugMsg(sDaliSystemPrefix + "Long addresses changed after DALI-2 sensor search");
                LogDebugMsg(sDaliSystemPrefix + "Update database parameters for DALI-2 sensor search...");

                // Find additional information to sensor search parameter
                sensorSearch.SetFoundRealSensorsLongAddresses(_dicLongAddressesWithSensorNumber);
                sensorSearch.SetFoundRealSensorsInstanceTypes(_dicDaliSensorInstanceTypesWithSensorNumber);
                sensorSearch.SetFoundRealSensorsInstanceSubInfos(_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber);
            }
            else
            {
                LogDebugMsg(sDaliSystemPrefix + "Long addresses not changed after DALI-2 sensor search");
            }
        }

        private void CheckDeviceManagement(IDeviceManagement _devMgmnt)
        {
            // A null management object means no connection could be set up. It is reported as
            // NoConnectionAvailableException, which GetConnectionState maps to its own state.
            if (_devMgmnt == null)
            {
                // No connection available to target device
                var sMessage = NoConnectionAvailableException.GetMessage();
                LogErrorMsg(sMessage);

                throw new NoConnectionAvailableException();
            }
        }

        private bool CheckDeviceProperties(IDeviceManagement _devMgmnt, string _sDeviceName)
        {
            // Return value
            bool fResult = false;

            // Local variables
            Dratalix.Knx.Ets.Sdk.Project.IDevice device = m_device;

            // The manufacturer id is read only after the mask version matches, so a mask mismatch
            // costs no second device read.
            if (!CheckMaskVersion(_devMgmnt))
            {
                LogErrorMsg("Device property not valid - device {0} - {1}", _sDeviceName, "Invalid mask version");
            }
            else if (!CheckManufacturerId(_devMgmnt))
            {
                LogErrorMsg("Device property not valid - device {0} - {1}", _sDeviceName, "Invalid manufacturer id");
            }
            else
            {
                fResult = true;
            }

            return fResult;
        }

        private bool CheckHardwareType(IDeviceManagement _devMgmnt, bool _fThrowExceptionIfDifferent = false)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Return value
            bool fResult = false;

            var baHardwareTypeDb = CSDeviceManager.GetHardwareTypeArray(m_device);
            LogDebugMsgData("Hardware type (DB)    : ", baHardwareTypeDb);

            LogDebugMsg("Read property 'hardware type' from device...");
            var baHardwareTypeDevice = CSPropertyAccessDevice.ReadPropertyHardwareType(_devMgmnt);

            LogDebugMsgData("Hardware type (Device): ", baHardwareTypeDevice);

            LogDebugMsg("Check hardware type...");
            // The last argument of ArraysEqual is passed as false. The exception below is thrown
            // after the end-of-function debug log.
            if (CSHelper.ArraysEqual(baHardwareTypeDb, baHardwareTypeDevice, false))
            {
                fResult = true;
            }
            else
            {
                var sHardwareTypeDb = CSHelper.ConvertByteArrayToHexString(baHardwareTypeDb);
                var sHardwareTypeDevice = CSHelper.ConvertByteArrayToHexString(baHardwareTypeDevice);
                LogErrorMsg("Invalid hardware type: Database [{0}], Device [{1}]", sHardwareTypeDb, sHardwareTypeDevice);
            }

            var sInfo = fResult ? string.Empty : "NOT ";
            LogDebugMsg("Hardware type (Device) is {0}equal to the hardware type (DB)", sInfo);

            m_log.Debug("Function '{0}.{1}(...)' End; Return value: {2}", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name, fResult);

            if (!fResult && _fThrowExceptionIfDifferent)
            {
                // Exception setzen: Bei messgerätechipspezifischen Hardware-Eigenschaften überprüfen, ob die Moduleigenschaften mit den Chipeigenschaften übereinstimmen
                throw new Dratalix.CS.DaliGwDca.Exceptions.InvalidHardwareTypeException(baHardwareTypeDb, baHardwareTypeDevice);
            }

            return fResult;
        }

        private bool CheckMaskVersion(IDeviceManagement _devMgmnt)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Return value
            bool fResult = false;

            // Local variables
            var device = m_device;

            var sMaskVersionIdDb = device.Hardware2Program.ApplicationProgram.MaskVersion.Id;
            var sMaskVersionNameDb = device.Hardware2Program.ApplicationProgram.MaskVersion.Name;
            LogDebugMsg("Mask version id   (DB)    : {0}", sMaskVersionIdDb);
            LogDebugMsg("Mask version name (DB)    : {0}", sMaskVersionNameDb);
            // Any failure reading the descriptor is logged and treated as a mismatch instead of
            // being thrown.
            try
            {
                LogDebugMsg("Read property 'mask version' from device...");
                var deviceDescriptor = _devMgmnt.GetDeviceDescriptor();
                var sMaskVersionId = deviceDescriptor.MaskVersionId;
                var sMaskVersion = deviceDescriptor.MaskVersion.Name;
                LogDebugMsg("Mask version id   (Device): {0}", sMaskVersionId);
                LogDebugMsg("Mask version name (Device): {0}", sMaskVersion);

                LogDebugMsg("Check mask version...");
                // The ids are compared as strings, exact and case sensitive.
                if (sMaskVersionIdDb == sMaskVersionId)
                {
                    fResult = true;
                }
                else
                {
                    LogErrorMsg("Invalid mask version id: Database [{0}], Device [{1}]", sMaskVersionIdDb, sMaskVersionId);
                }
                var sInfo = fResult ? string.Empty : "NOT ";
                LogDebugMsg("Mask version id (Device) is {0}equal to the mask version id (DB)", sInfo);
            }
            catch (Exception exception)
            {
                var sLogError = "Error retrieving mask version: {0}";
                LogErrorMsg(sLogError, exception.Message);
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            return fResult;
        }

        private bool CheckManufacturerId(IDeviceManagement _devMgmnt)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Return value
            bool fResult = false;

            // Local variables
            var nManufacturerIdDbNull = CSDevice.GetManufacturerIdFromProductDataBaseOfDevice(m_device);
            // Without a manufacturer id in the product database, 0 is compared with the device
            // value.
            ushort nManufacturerIdDb = nManufacturerIdDbNull.HasValue ? nManufacturerIdDbNull.Value : (ushort)0;
            LogDebugMsg("Manufacturer id (DB)    : {0}", nManufacturerIdDb);

            LogDebugMsg("Read property 'manufacturer id' from device...");
            var nManufacturerIdDevice = CSPropertyAccessDevice.ReadPropertyManufacturerId(_devMgmnt);
            LogDebugMsg("Manufacturer id (Device): {0}", nManufacturerIdDevice);

            LogDebugMsg("Check manufacturer id...");
            if (nManufacturerIdDb == nManufacturerIdDevice)
            {
                fResult = true;
            }
            else
            {
                LogErrorMsg("Invalid manufacturer id: Database [{0}], Device [{1}]", nManufacturerIdDb, nManufacturerIdDevice);
            }
            var sInfo = fResult ? string.Empty : "NOT ";
            LogDebugMsg("Manufacturer id (Device) is {0}equal to the manufacturer id (DB)", sInfo);

            m_log.Debug("Function '{0}.{1}(...)' End; Return value: {2}", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name, fResult);

            return fResult;
        }

        private IDeviceManagement CreateDeviceManagement(Dratalix.Knx.Ets.Sdk.Project.IDevice _device)
        {
            // false is passed as on the other call sites, where the comment at
            // CheckDeviceReachability says such objects create no references in the project.
            var devMgmnt = m_project.Root.CreateDeviceManagement(_device, false);
            CheckDeviceManagement(devMgmnt);

            // Start communication
            LogDebugMsg("Start communication");

            return devMgmnt;
        }

        #endregion Checks

        #region Events

        protected void FireEventConnectionStateChanged(EnumConnectionState _eConnectionStateNew, EnumConnectionState _eConnectionStateOld)
        {
            var eventArgs = new Events.ConnectionStateChangedEventArgs(_eConnectionStateNew, _eConnectionStateOld);

            FireEventConnectionStateChanged(eventArgs);
        }

        protected void FireEventConnectionStateChanged(Events.ConnectionStateChangedEventArgs _eventArgs)
        {
            ConnectionStateChanged?.Invoke(this, _eventArgs);
        }

        #endregion Events

        #region Validation checks

        private bool IsValidCSDevice(ICSDevice _csDevice)
        {
            bool fValidity = true;

            if (_csDevice == null)
            {
                string sMessage = string.Format("Function '{0}.{1}(...)' Invalid device instance; _csDevice == null", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
                LogErrorMsg(sMessage);
                fValidity = false;
            }
            else
            {
                fValidity = IsValidDevice(_csDevice.Device);
            }

            return fValidity;
        }

        private bool IsValidDevice(Dratalix.Knx.Ets.Sdk.Project.IDevice _device)
        {
            bool fValidity = true;

            if (_device == null)
            {
                string sMessage = string.Format("Function '{0}.{1}(...)' Invalid device instance; _device == null", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
                LogErrorMsg(sMessage);
                fValidity = false;
            }

            return fValidity;
        }

        public bool IsValidDeviceManagement(IDeviceManagement _devMgmnt)
        {
            // Return value
            bool fValidity = true;

            // Check device management
            if (_devMgmnt == null)
            {
                var sMessage = string.Format("Function '{0}.{1}(...)' Invalid device management instance; _devMgmnt == null", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
                LogErrorMsg(sMessage);
                fValidity = false;
            }

            return fValidity;
        }

        #endregion Validation checks

        #region Log methods

        private void LogDoesDeviceSupportExtendedMemoryServices()
        {
            string sMessage;

            // Does the KNX application of this device support ExtendedMemoryServices?
            if (CSDevice.DoesDeviceSupportExtendedMemoryServices(m_device))
            {
                sMessage = "Application supports ExtendedMemoryServices";
                LogInfoMsg(sMessage);
            }
            else
            {
                sMessage = "Application does NOT support ExtendedMemoryServices";
                LogWarningMsg(sMessage);
            }
        }

        private void RegisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null)
            {
                return;
            }

            // Unregistering first keeps the handlers from being attached twice if this is called
            // again. Removing a new delegate works because delegates for the same method and
            // target compare equal.
            UnregisterEventHandlerOfGatewayFunctions(_gatewayFunctions);

            // Register events
            _gatewayFunctions.UpdateConnectionState += new EventHandler<Events.UpdateConnectionStateEventArgs>(OnGatewayFunctions_UpdateConnectionState);
            _gatewayFunctions.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null)
            {
                return;
            }

            // Unregister events
            _gatewayFunctions.UpdateConnectionState -= new EventHandler<Events.UpdateConnectionStateEventArgs>(OnGatewayFunctions_UpdateConnectionState);
            _gatewayFunctions.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void OnGatewayFunctions_UpdateConnectionState(object sender, Events.UpdateConnectionStateEventArgs e)
        {
            var eConnectionStateNew = GetConnectionState(e.IsPending, e.Error);
            var eConnectionStateOld = m_eConnectionState;

            // The event fires only on an actual change, and the field is updated before handlers
            // run, so ConnectionState already shows the new value inside them.
            if (eConnectionStateNew != eConnectionStateOld)
            {
                m_eConnectionState = eConnectionStateNew;

                FireEventConnectionStateChanged(eConnectionStateNew, eConnectionStateOld);
            }
        }

        // Returns true only if background worker has been canceled
        private static bool ReportProgressForGateway(BackgroundWorker _worker, EnumSearchDaliEvgsState _eState, int _nNumberOfAllDevices, int _nNumberOfNewDevices)
        {
            // Return value: Worker cancellation state
            bool fResult = false;

            if (_worker != null)
            {
                // The cancellation state is read before reporting, so the return value is not
                // affected by anything the progress handler does.
                fResult = _worker.CancellationPending;

                // -1 is passed as the percentage, and the state travels in UserState.
                // BackgroundWorker.ReportProgress throws InvalidOperationException if
                // WorkerReportsProgress is false.
                _worker.ReportProgress(-1, new LoadDaliDevicesFromGatewayProgressEventArgs(_eState, _nNumberOfAllDevices, _nNumberOfNewDevices));
            }

            return fResult;
        }

        // Returns true only if background worker has been canceled
        private static bool ReportProgressForLoadDaliSensorsFromGateway(BackgroundWorker _worker, EnumSearchDaliControlDevicesState _eState, int _nNumberOfAllSensors, int _nNumberOfNewSensors)
        {
            // Return value: Worker cancellation state
            bool fResult = false;

            if (_worker != null)
            {
                fResult = _worker.CancellationPending;

                _worker.ReportProgress(-1, new LoadDaliSensorsFromGatewayProgressEventArgs(_eState, _nNumberOfAllSensors, _nNumberOfNewSensors));
            }

            return fResult;
        }

        // Returns true only if background worker has been canceled
        private static bool ReportProgressForGateway(BackgroundWorker _worker, EnumCommissionDaliEvgsState _eState, byte _bEvgNumber = 0)
        {
            // Return value: Worker cancellation state
            bool fResult = false;

            if (_worker != null)
            {
                fResult = _worker.CancellationPending;

                _worker.ReportProgress(-1, new CommissionDaliDevicesProgressEventArgs(_eState, _bEvgNumber));
            }

            return fResult;
        }

        private CSCountOfDaliDevices SearchDaliEvgs(BackgroundWorker _worker, Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement devMgmnt, EnumDaliSystem _eDaliSystem, bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            // Argument exceptions
            if (_worker.CancellationPending)
            {
                // Returning null here is treated by the caller as a search error.
                return null;
            }

            // Log state
            var sFormat = GetFormatStringWithDaliSystemPrefix("Search for DALI EVGs", _eDaliSystem);
            LogInfoMsg(sFormat);

            // Local variables
            // Get index of ObjectDaliDevice from DALI-System-No.
            var eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem);

            // The search is only started here. Its result is then polled from the same interface
            // object until the gateway leaves Idle.
            CSInterfaceObjectDaliSystem.StartSearchDaliEvgs(devMgmnt, eIntObjectDaliSystem, _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);

            // Search for devices
            EnumFunctionState eFunctionState = EnumFunctionState.Unknown;
            // searchData is a fresh reference on each read unless ReadSearchDaliEvgsData returns a
            // shared instance, so the inequality below depends on how SearchDaliEvgsData compares.
            SearchDaliEvgsData searchData;
            SearchDaliEvgsData searchDataPrevious = null;

            int nCountFoundDevices = 0;
            int nCountFoundNewDevices = 0;

            int nMaxSameDataPackagesCount = nMAX_NUMBER_OF_SAME_DATA_PACKAGES_SEARCH_EVGS;
            int nCountSameDataPackager = 0;
            int nCountResponses = 1;
            do
            {
                // The sleep comes before every read, including the first, so each round blocks the
                // worker thread for 2000 ms.
                System.Threading.Thread.Sleep(nPOLLING_INTERVAL_SEARCH_EVGS_IN_MS);

                // Read new search data
                searchData = CSInterfaceObjectDaliSystem.ReadSearchDaliEvgsData(devMgmnt, eIntObjectDaliSystem);
                var sInfo = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}", nCountResponses, searchData.RawData[0], searchData.RawData[1], searchData.RawData[2], searchData.RawData[3]);
                LogDebugMsg(sFormat + sInfo);
                // An invalid read keeps the previous counts and state. If the first read is
                // invalid, the state stays Unknown, the loop ends after one round, and the method
                // returns null.
                if (searchData.IsValid)
                {
                    nCountFoundDevices = searchData.CountFoundDevices;
                    nCountFoundNewDevices = searchData.CountFoundNewDevices;
                    eFunctionState = searchData.FunctionState;
                }

                // Show progress in ViewModel
                ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.SearchDaliEvgs, nCountFoundDevices, nCountFoundNewDevices);

                if (searchData != searchDataPrevious) // Neuen Response bekommen? Dann Reset
                {
                    // Reset
                    nCountSameDataPackager = 0;
                }
                else
                {
                    nCountSameDataPackager++;
                }
                searchDataPrevious = searchData;
                nCountResponses++;
            }
            while (eFunctionState == EnumFunctionState.Active && nCountSameDataPackager <= nMaxSameDataPackagesCount);

            // Reaching the limit of unchanged reads throws instead of returning, so the caller
            // never sees partial counts from a stalled search.
            if (nCountSameDataPackager >= nMaxSameDataPackagesCount)
            {
                var sInfoMsg = sFormat + string.Format(" - Operation canceled. To many same data packages received [{0}].", nMaxSameDataPackagesCount);
                LogWarningMsg(sInfoMsg);
                throw new System.OperationCanceledException(sInfoMsg);
            }

            CSCountOfDaliDevices dicLongAddressesWithEvgNumber = null;
            // Only Complete yields a result. Error throws, and any other final state returns null.
            if (eFunctionState == EnumFunctionState.Complete)
            {
                dicLongAddressesWithEvgNumber = new CSCountOfDaliDevices(nCountFoundDevices, nCountFoundNewDevices);

                var sInfoMsg = sFormat + string.Format(" - EVGs found    : {0}", dicLongAddressesWithEvgNumber.AllDevices);
                LogDebugMsg(sInfoMsg);
                sInfoMsg = sFormat + string.Format(" - New EVGs found: {0}", dicLongAddressesWithEvgNumber.NewDevices);
                LogDebugMsg(sInfoMsg);
            }
            else if (eFunctionState == EnumFunctionState.Error)
            {
                var sErrorMessage = sFormat + " - Error occurred while searching for DALI EVGs";
                LogErrorMsg(sErrorMessage);

                int nErrId = 209;   // Management error
                int nErrReason = 1; // Invalid state for this function call
                throw new GatewayFunctionReportsErrorException(nErrId, nErrReason, sErrorMessage);
            }

            return dicLongAddressesWithEvgNumber;
        }

        /// <summary>
        /// Sensor version of SearchDaliEvgs with the same polling, limit and null-return rules.
        /// </summary>
        private CSCountOfDaliSensors SearchDaliControlDevices(BackgroundWorker _worker, Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement devMgmnt, EnumDaliSystem _eDaliSystem, bool _fPartialCommissioning)
        {
            // Argument exceptions
            if (_worker.CancellationPending)
            {
                return null;
            }

            // Log state
            var sFormat = GetFormatStringWithDaliSystemPrefix("Search for DALI-2 sensors", _eDaliSystem);
            LogInfoMsg(sFormat);

            // Local variables
            // Get index of ObjectDaliDevice from DALI-System-No.
            var eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem);

            CSInterfaceObjectDaliSystem.StartSearchDaliControlDevices(devMgmnt, eIntObjectDaliSystem, _fPartialCommissioning);

            // Search for devices
            EnumFunctionState eFunctionState = EnumFunctionState.Unknown;
            SearchDaliControlDevicesData searchData;
            SearchDaliControlDevicesData searchDataPrevious = null;

            int nCountFoundControlDevices = 0;
            int nCountFoundNewControlDevices = 0;
            int nMaxSameDataPackagesCount = nMAX_NUMBER_OF_SAME_DATA_PACKAGES_SEARCH_SENSORS;
            int nCountSameDataPackager = 0;
            int nCountResponses = 1;
            do
            {
                // As for EVGs, the 2000 ms sleep comes before every read.
                System.Threading.Thread.Sleep(nPOLLING_INTERVAL_SEARCH_SENSORS_IN_MS);

                // Read new search data
                searchData = CSInterfaceObjectDaliSystem.ReadSearchDaliControlDevicesData(devMgmnt, eIntObjectDaliSystem);
                var sInfo = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}", nCountResponses, searchData.RawData[0], searchData.RawData[1], searchData.RawData[2], searchData.RawData[3]);
                LogDebugMsg(sFormat + sInfo);
                if (searchData.IsValid)
                {
                    nCountFoundControlDevices = searchData.CountFoundControlDevices;
                    nCountFoundNewControlDevices = searchData.CountFoundNewControlDevices;
                    eFunctionState = searchData.FunctionState;
                }

                // Show progress in ViewModel
                ReportProgressForLoadDaliSensorsFromGateway(_worker, EnumSearchDaliControlDevicesState.SearchDaliControlDevices, nCountFoundControlDevices, nCountFoundNewControlDevices);

                if (searchData != searchDataPrevious) // Neuen Response bekommen? Dann Reset
                {
                    // Reset
                    nCountSameDataPackager = 0;
                }
                else
                {
                    nCountSameDataPackager++;
                }
                searchDataPrevious = searchData;
                nCountResponses++;
            }
            while (eFunctionState == EnumFunctionState.Active && nCountSameDataPackager <= nMaxSameDataPackagesCount);

            if (nCountSameDataPackager >= nMaxSameDataPackagesCount)
            {
                var sInfoMsg = sFormat + string.Format(" - Operation canceled. To many same data packages received [{0}].", nMaxSameDataPackagesCount);
                LogWarningMsg(sInfoMsg);
                throw new System.OperationCanceledException(sInfoMsg);
            }

            CSCountOfDaliSensors dicLongAddressesWithSensorNumber = null;
            if (eFunctionState == EnumFunctionState.Complete)
            {
                dicLongAddressesWithSensorNumber = new CSCountOfDaliSensors(nCountFoundControlDevices, nCountFoundNewControlDevices);

                var sInfoMsg = sFormat + string.Format(" - Sensors found    : {0}", dicLongAddressesWithSensorNumber.AllSensors);
                LogDebugMsg(sInfoMsg);
                sInfoMsg = sFormat + string.Format(" - New sensors found: {0}", dicLongAddressesWithSensorNumber.NewSensors);
                LogDebugMsg(sInfoMsg);
            }
            else if (eFunctionState == EnumFunctionState.Error)
            {
                var sErrorMessage = sFormat + " - Error occurred while searching for DALI-2 sensors";
                LogErrorMsg(sErrorMessage);

                int nErrId = 209;   // Management error
                int nErrReason = 9;
                throw new GatewayFunctionReportsErrorException(nErrId, nErrReason, sErrorMessage);
            }

            return dicLongAddressesWithSensorNumber;
        }

        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // The prefix starts every log line of one DALI system. For example, Dali system value
            // 1 gives "DALI system 1> ".
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat, EnumDaliSystem _eDaliSystem)
        {
            var sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);
            var sFormat = sDaliSystemPrefix + _sFormat;

            return sFormat;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Each log method writes to m_log and then to ShowDebugMsg. ShowDebugMsg has no body, so
        /// messages only reach the logger.
        /// </summary>
        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // LOG
            m_log.Debug(_sFormat, _obj);

            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogDebugMsgData(byte[] _baData)
        {
            LogDebugMsgData(string.Empty, _baData);
        }

        private void LogDebugMsgData(string _sTitle, byte[] _baData)
        {
            var sString = CSHelper.GetTitleWithRawDataString(_sTitle, _baData, 16);
            LogDebugMsg(sString);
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

        private void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            m_log.Warning(_sFormat, _obj);

            ShowDebugMsg(_sFormat, _obj);
        }

        /// <summary>
        /// Public so it can be attached to GatewayFunctions.DebugMessageEvent. It only forwards the
        /// arguments to this object's subscribers.
        /// </summary>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        public void ShowDebugMsgData(byte[] _baData)
        {
            ShowDebugMsgData(string.Empty, _baData);
        }

        public void ShowDebugMsgData(string _sTitle, byte[] _baData)
        {
        }

        private void ShowDebugMsgDeviceManagementInfo(IDeviceManagement _devMgmnt)
        {
            // Show device management settings
            ShowDebugMsg("MaxApduLength    : {0}", _devMgmnt.MaxApduLength);
            ShowDebugMsg("MaxUsedApduLength: {0}", _devMgmnt.MaxUsedApduLength);

            // Maskenversion des Device
            string sMaskVersion = string.Empty;
            // This reads the device descriptor again over the open connection, so it needs a
            // successful Connect before it is called.
            sMaskVersion = _devMgmnt.GetDeviceDescriptor().MaskVersionId;
            ShowDebugMsg("Maskenversion Ist: {0}", sMaskVersion);
        }

        private void ShowDebugMsgAdditionalSegmentType(string _sFormat, byte _bAdditionalSegmentType)
        {
            ShowDebugMsg(_sFormat, GetAdditionalSegmentTypeString(_bAdditionalSegmentType));
        }

        private static string GetAdditionalSegmentTypeString(byte _bAdditionalSegmentType)
        {
            // The byte is cast without checking that it is a defined member. For an undefined
            // value, ToString yields the number itself, so the text shows the number twice.
            var eValue = (EnumbAdditionalSegmentType)_bAdditionalSegmentType;

            var sEnum = eValue.ToString();
            return string.Format(sFORMAT_BYTE_ENUM_VALUE, sEnum, _bAdditionalSegmentType);
        }

        private void ShowDebugMsgLoadEvent(string _sFormat, byte _bLoadEvent)
        {
            ShowDebugMsg(_sFormat, GetLoadEventString(_bLoadEvent));
        }

        private static string GetLoadEventString(byte _bLoadEvent)
        {
            var eValue = (EnumbLoadEvent)_bLoadEvent;

            var sEnum = eValue.ToString();
            return string.Format(sFORMAT_BYTE_ENUM_VALUE, sEnum, _bLoadEvent);
        }

        private void ShowDebugMsgLoadState(string _sFormat, byte _bLoadState)
        {
            ShowDebugMsg(_sFormat, GetLoadStateString(_bLoadState));
        }

        private static string GetLoadStateString(byte _bLoadState)
        {
            var eValue = (EnumbLoadState)_bLoadState;

            var sEnum = eValue.ToString();
            return string.Format(sFORMAT_BYTE_ENUM_VALUE, sEnum, _bLoadState);
        }

        public void ShowDebugMsgUpdateFileUsage(string _sFormat, EnumUpdateFileUsage _eUsage)
        {
            ShowDebugMsg(_sFormat, GetUpdateFileUsageString(_eUsage));
        }

        private static string GetUpdateFileUsageString(EnumUpdateFileUsage _eUsage)
        {
            var sEnum = _eUsage.ToString();
            return string.Format(sFORMAT_ENUM_VALUE, sEnum, (int)_eUsage);
        }

        #endregion Log methods

        #endregion Private methods
    }
}
