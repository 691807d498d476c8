/*
 * Loads the configured virtual devices of one DALI system from the project parameters on a
 * background thread. A caller hands LoadDaliVirtualDevicesFromEtsProjectWorkerArgs to
 * DoLoadDaliVirtualDevicesFromEtsProjectAsync; OnDoWork takes the database access mutex, lets
 * CreateDaliVirtualDevicesFromDatabase read the groups and then the single devices, and packs the
 * lists, a success flag and the last error into the result. Errors are collected as messages
 * instead of being thrown, so a run that fails part way still delivers what it read. Every message
 * goes through the Log helpers, which write to the logger and to ShowDebugMsg.
 */
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that reads the virtual devices of one DALI system from the project
    /// database into the worker result: the groups with a container for every short address of
    /// their group assignment table and of their empty container table, and the single devices.
    /// The containers are read without a real device; linking them to the real devices is left to
    /// the assignment manager, which finds a group's container by its short address.
    /// </summary>
    public class LoadDaliVirtualDevicesFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliVirtualDevicesFromEtsProjectWorker
    {
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public LoadDaliVirtualDevicesFromEtsProjectWorker(ILogger _log)
        {
            m_log = _log;
            // InitWorker registers OnDoWork; Dispose unregisters the same handler.
            InitWorker();
        }

        protected override void Dispose(bool _fDisposing)
        {
            // Guard so a repeated Dispose call does nothing.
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

        public void DoLoadDaliVirtualDevicesFromEtsProjectAsync(LoadDaliVirtualDevicesFromEtsProjectWorkerArgs _args)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        /// <summary>
        /// Runs on the worker thread. The database access mutex is held for the whole read.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // The sender must be a BackgroundWorker; the readers poll its CancellationPending
            // between groups and between devices.
            var worker = sender as BackgroundWorker;
            var args = e.Argument as LoadDaliVirtualDevicesFromEtsProjectWorkerArgs;

            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;

            string msgPrefix = GetFormatStringWithDaliSystemPrefix("Reading virtual DALI devices from database - ", eDaliSystem);
            LogInfoMsg(msgPrefix + "Started");

            // The mutex is taken before the cancellation check and released afterwards on both
            // paths; with no mutex the read runs unlocked.
            if (databaseManager.AccessMutex != null)
            {
                databaseManager.AccessMutex.WaitOne();
            }

            // A cancel requested before the lock is held skips the read, so no result is set and
            // the run ends as cancelled.
            if (!CancellationPending)
            {
                LogDebugMsg(msgPrefix + "Do work");

                bool fSuccess = false;
                string sLastError = string.Empty;
                var liErrorStrings = new List<string>();

                var liDaliGroups = new List<IDaliGroup>();
                var liDaliSingleDevices = new List<IDaliSingleDevice>();

                // The call returns true on errors, so the negated test selects the error-free
                // branch.
                if (!CreateDaliVirtualDevicesFromDatabase(databaseManager, eDaliSystem, worker, ref liDaliGroups, ref liDaliSingleDevices, ref liErrorStrings))
                {
                    fSuccess = true;

                    string sLogMsg = string.Empty;

                    // For example, 3 groups and 0 single devices log the count line, while 0 and 0
                    // log the fixed no-devices message instead.
                    if (liDaliGroups.Count + liDaliSingleDevices.Count > 0)
                    {
                        sLogMsg = msgPrefix + string.Format("{0} DALI groups and {1} DALI single devices found in database", liDaliGroups.Count, liDaliSingleDevices.Count);
                        LogInfoMsg(sLogMsg);
                    }
                    else
                    {
                        sLogMsg = msgPrefix + DaliGwConst.sLOG_INFO_NO_VIRTUAL_DALI_DEVICES_FOUND;
                        LogInfoMsg(sLogMsg);
                    }

                    sLogMsg = msgPrefix + "Reading virtual DALI devices from database successful";
                    LogInfoMsg(sLogMsg);
                }
                else
                {
                    // In this branch the count is never zero, because the reader returns true only
                    // when it has collected at least one message.
                    int nErrorCount = liErrorStrings.Count;
                    if (nErrorCount > 0)
                    {
                        string sLogMsg = msgPrefix + string.Format("{0} errors occurred while reading virtual DALI devices from database", nErrorCount);
                        LogErrorMsg(sLogMsg);

                        foreach (var item in liErrorStrings)
                        {
                            sLogMsg = msgPrefix + item;
                            LogErrorMsg(sLogMsg);
                        }

                        // Only the last message reaches the result, e.g. of two errors only the
                        // second; all of them were logged above.
                        sLastError = liErrorStrings.ElementAt(liErrorStrings.Count - 1);
                    }
                }

                LogDebugMsg(msgPrefix + "Work done");

                // Built on success and on error alike; after an error the lists hold whatever was
                // read before it, and the success flag stays false.
                e.Result = new LoadDaliVirtualDevicesFromEtsProjectWorkerResult(eDaliSystem,
                                                                                fSuccess,
                                                                                liDaliGroups,
                                                                                liDaliSingleDevices,
                                                                                sLastError);
            }

            // Released before the cancel check, so the outcome is logged without holding the
            // database lock.
            if (databaseManager.AccessMutex != null)
            {
                databaseManager.AccessMutex.ReleaseMutex();
            }

            // Cancel
            if (CancellationPending)
            {
                // A cancel that arrives during reading sets e.Cancel even though a result has
                // already been stored.
                e.Cancel = true;
                LogInfoMsg(msgPrefix + "Cancelled");
            }
            else
            {
                LogInfoMsg(msgPrefix + "Finished");
                // Adds an empty line after the finish message, only on the path that was not
                // cancelled.
                ShowDebugMsgNewLine();
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Returns true if any error was collected, not on success. The lists are cleared first.
        /// </summary>
        private static bool CreateDaliVirtualDevicesFromDatabase(IDatabaseManager _databaseManager,
                                                                 EnumDaliSystem _eDaliSystem,
                                                                 BackgroundWorker _worker,
                                                                 ref List<IDaliGroup> _liDaliGroups,
                                                                 ref List<IDaliSingleDevice> _liDaliSingleDevices,
                                                                 ref List<string> _liErrors)
        {
            // A null manager throws here instead of being recorded as an error message.
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
            }

            // The lists are passed by ref, so if the helper creates a new list, the caller's
            // variable refers to it afterwards.
            CSHelper.CreateOrClearList(ref _liDaliGroups);
            CSHelper.CreateOrClearList(ref _liDaliSingleDevices);
            CSHelper.CreateOrClearList(ref _liErrors);

            try
            {
                // An exception while fetching the system parameters is caught below and becomes
                // the only message; the two readers catch their own exceptions, so a failure among
                // the groups still lets the single devices be read.
                var parameterDaliSystem = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem);

                ReadParametersFromEtsAndCreateDaliGroups(_worker,
                                                         parameterDaliSystem.DaliGroups,
                                                         ref _liDaliGroups,
                                                         ref _liErrors);

                ReadParametersFromEtsAndCreateDaliSingleDevices(_worker,
                                                                parameterDaliSystem.DaliSingleDevices,
                                                                ref _liDaliSingleDevices,
                                                                ref _liErrors);
            }
            catch (Exception e)
            {
                _liErrors.Add(e.Message);
            }

            return (_liErrors.Count > 0);
        }

        /// <summary>
        /// Groups are numbered from 1 to Count inclusive; group n gets table n - 1 of the group
        /// assignments and of the empty containers.
        /// </summary>
        private static void ReadParametersFromEtsAndCreateDaliGroups(BackgroundWorker _worker,
                                                                     IDeviceParameterDaliGroups _parameterDaliGroups,
                                                                     ref List<IDaliGroup> _liDaliGroups,
                                                                     ref List<string> _liErrors)
        {
            try
            {
                // With zero groups the method returns before the tables are fetched, leaving the
                // list empty and adding no error.
                uint nGroupCount = _parameterDaliGroups.Count;
                if (nGroupCount == 0)
                {
                    return;
                }

                List<GroupAssignmentTable> liGroupAssignments = _parameterDaliGroups.GroupAssignments;
                List<EmptyContainerTable> liEmptyContainers = _parameterDaliGroups.EmptyContainers;

                // The loop stops at the smaller of Count and nDALI_GROUPS_MAX, so any groups
                // beyond the maximum are neither read nor reported.
                for (uint nGroupNumber = 1;
                     nGroupNumber <= nGroupCount && nGroupNumber <= DaliConst.nDALI_GROUPS_MAX;
                     nGroupNumber++)
                {
                    // A cancel breaks out without adding an error, so the list stays partial while
                    // the run still counts as error-free.
                    if (_worker.CancellationPending)
                    {
                        break;
                    }

                    var parameterDaliGroup = _parameterDaliGroups.GetDaliGroup(nGroupNumber);

                    int nIndex = (int)nGroupNumber - 1;
                    // A missing table becomes an empty one: with Count 3 but only two assignment
                    // tables, group 3 gets its containers only from its empty container table.
                    GroupAssignmentTable groupAssignmentTable = (nIndex < liGroupAssignments.Count) ? liGroupAssignments[nIndex] : new GroupAssignmentTable();
                    EmptyContainerTable emptyContainerTable = (nIndex < liEmptyContainers.Count) ? liEmptyContainers[nIndex] : new EmptyContainerTable();

                    // An exception here ends the loop through the catch below; groups added before
                    // it remain in the list.
                    IDaliGroup daliGroup = ReadParametersFromEtsAndCreateDaliGroup(parameterDaliGroup, groupAssignmentTable, emptyContainerTable);
                    _liDaliGroups.Add(daliGroup);
                }
            }
            catch (Exception e)
            {
                _liErrors.Add(e.Message);
            }
        }

        private static IDaliGroup ReadParametersFromEtsAndCreateDaliGroup(IDeviceParameterDaliGroup _parameterDaliGroup,
                                                                          GroupAssignmentTable _groupAssignmentTable,
                                                                          EmptyContainerTable _emptyContainerTable)
        {
            var parameter = _parameterDaliGroup;

            // Every group read here starts as not commissioned; unlike the single devices, no
            // commissioning state comes from the parameters.
            var daliGroup = new DaliGroup(parameter.Number, parameter.Name, parameter.DaliGroupType, EnumDaliDeviceCommissioningState.dcsNotCommissioned);

            // One container per short address of the group; an address in both tables gets one
            // container.
            var liShortAddresses = _groupAssignmentTable.GetShortAddresses().Union(_emptyContainerTable.GetShortAddresses()).OrderBy(b => b);
            // Addresses come out in ascending order, e.g. an assignment table {5, 2} and an empty
            // container table {2, 9} give containers 2, 5 and 9.
            foreach (byte bShortAddress in liShortAddresses)
            {
                // Each container is created with its short address and a reference to this group.
                var realDeviceContainer = new DaliRealDeviceContainer(string.Empty, bShortAddress, daliGroup);
                daliGroup.AddRealDeviceContainer(realDeviceContainer);
            }

            daliGroup.ClearModified();
            return daliGroup;
        }

        /// <summary>
        /// Single devices are numbered from 1 to Count inclusive.
        /// </summary>
        private static void ReadParametersFromEtsAndCreateDaliSingleDevices(BackgroundWorker _worker,
                                                                            IDeviceParameterDaliSingleDevices _parameterDaliSingleDevices,
                                                                            ref List<IDaliSingleDevice> _liDaliSingleDevices,
                                                                            ref List<string> _liErrors)
        {
            try
            {
                // A Count of 0 gives no iterations and an empty list, with no error.
                uint nSingleDeviceCount = _parameterDaliSingleDevices.Count;
                // Bounded by nDALI_SINGLE_DEVICES_MAX in the same way as the groups; a cancel
                // breaks out without adding an error.
                for (uint nSingleDeviceNumber = 1;
                     nSingleDeviceNumber <= nSingleDeviceCount && nSingleDeviceNumber <= DaliConst.nDALI_SINGLE_DEVICES_MAX;
                     nSingleDeviceNumber++)
                {
                    if (_worker.CancellationPending)
                    {
                        break;
                    }

                    var parameterDaliSingleDevice = _parameterDaliSingleDevices.GetSingleDevice(nSingleDeviceNumber);

                    // An exception here ends the loop through the catch below; devices added
                    // before it stay in the list.
                    IDaliSingleDevice daliSingleDevice = ReadParametersFromEtsAndCreateDaliSingleDevice(parameterDaliSingleDevice);
                    _liDaliSingleDevices.Add(daliSingleDevice);
                }
            }
            catch (Exception e)
            {
                _liErrors.Add(e.Message);
            }
        }

        private static IDaliSingleDevice ReadParametersFromEtsAndCreateDaliSingleDevice(IDeviceParameterDaliSingleDevice _parameterDaliSingleDevice)
        {
            var parameter = _parameterDaliSingleDevice;

            // Unlike the groups, the commissioning state is taken from the stored parameters.
            var daliSingleDevice = new DaliSingleDevice(parameter.Number,
                                                        parameter.Name,
                                                        parameter.ShortAddress,
                                                        parameter.DeviceType,
                                                        parameter.SubType,
                                                        parameter.CommissioningState);
            daliSingleDevice.ClearModified();
            return daliSingleDevice;
        }


        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // The enum is cast to int, so the prefix shows its number, e.g. a value of 2 gives
            // "DALI system 2> ".
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        /// <summary>
        /// The system prefix comes first, so every message of a run starts with "DALI system n&gt;
        /// " followed by the given text.
        /// </summary>
        private string GetFormatStringWithDaliSystemPrefix(string _sFormat, EnumDaliSystem _eDaliSystem)
        {
            return GetDaliSystemPrefix(_eDaliSystem) + _sFormat;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // With no subscriber, the null-conditional call does nothing.
            DebugMessageEvent?.Invoke(this, e);
        }

        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // Each Log helper sends the same format and arguments first to the logger and then to
            // ShowDebugMsg; this one is protected, while the others are private.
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

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgNewLine()
        {
            // Passes an empty format with no arguments.
            ShowDebugMsg(string.Empty);
        }

    }
}
