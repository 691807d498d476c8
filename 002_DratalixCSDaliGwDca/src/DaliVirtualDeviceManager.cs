/*
 * Keeps the groups and single devices of one DALI system in the base class cache, loads them from
 * the ETS project on a background worker, and writes names, group assignment tables and
 * empty-container tables back through the database manager. A load must complete before any query
 * returns devices: the completion handler is the only place in this class that fills the cache,
 * and it then hooks every group, container and single device to
 * OnDaliVirtualDevice_PropertyChanged. That handler saves renamed groups and single devices and
 * re-raises every change as VirtualDeviceChanged. The manager state shared with the base class
 * runs Unknown, then Loading on progress, then Loaded only when a load succeeds. The per-group
 * tables are always rebuilt from the current groups as one list with a slot per group number, so
 * any save writes the whole system's table and not only the changed group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Dratalix.Knx.Ets.Sdk.Project;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Manages the virtual devices of one DALI system: the groups with their real-device containers
    /// and the single devices. The cache holds the groups and the single devices; the containers are
    /// reached through their groups. Names are written to the project at once; the group
    /// assignments and the empty containers are written as the two 256-byte tables of the system.
    /// </summary>
    public class DaliVirtualDeviceManager : DaliDeviceManager, IDaliVirtualDeviceManager, ICanFireVirtualDeviceChanged
    {
        #region Property Members

        /// <summary>
        /// Chooses, in RenameDaliVirtualDevice only, whether a container's new name goes to
        /// AssignedName (true) or to Name (false); the constructor starts it at false.
        /// </summary>
        private bool m_fUseProjectedName;
        /// <summary>
        /// Created once in the constructor and set to null by DisposeWorker; its CompleteEvent and
        /// ProgressChangedEvent handlers are what move the manager state and fill the cache.
        /// </summary>
        private ILoadDaliVirtualDevicesFromEtsProjectWorker m_loadDaliVirtualDevicesFromEtsProjectWorker;

        /// <summary>
        /// Reports only the load worker, as it is the only worker this manager owns.
        /// </summary>
        public bool IsWorkerBusy { get { return GetIsWorkerBusy(); } }
        public bool UseProjectedName { get { return m_fUseProjectedName; } set { m_fUseProjectedName = value; } }
        #endregion

        #region Event Members
        /// <summary>
        /// Raised for every PropertyChanged of a hooked virtual device, after any name has been
        /// saved, carrying the device and the original event arguments.
        /// </summary>
        public event EventHandler<VirtualDeviceChangedEventArgs> VirtualDeviceChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// The cache stays empty after construction; devices appear only once
        /// DoLoadVirtualDaliDevicesFromEtsProject has run and its worker has completed.
        /// </summary>
        public DaliVirtualDeviceManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager)
            : base(_log, _project, _device, _eDaliSystem, _databaseManager)
        {
            m_fUseProjectedName = false;
            InitLoadDaliVirtualDevicesFromEtsProjectWorker();
            return;
        }
        #endregion

        #region Static helpers

        /// <summary>
        /// One table per group number 1..32 in group order; group n's table is at index n - 1 and
        /// numbers without a group get an empty table.
        /// </summary>
        public static List<GroupAssignmentTable> CreateListOfGroupAssignmentsFromDaliGroups(List<IDaliGroup> _liDaliGroups)
        {
            // Only the list itself is checked; a null entry in it would fail when its
            // InstanceNumber is read.
            if (_liDaliGroups == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liDaliGroups)));
            }

            // Prefilling with empty tables gives a fixed-length list whatever groups exist, so the
            // index InstanceNumber - 1 can be assigned directly; for groups 3 and 7 only indexes 2
            // and 6 get group tables and every other slot stays empty.
            var liGroupAssignments = new List<GroupAssignmentTable>();
            for (uint nGroupNumber = 1; nGroupNumber <= DaliConst.nDALI_GROUPS_MAX; nGroupNumber++)
            {
                liGroupAssignments.Add(new GroupAssignmentTable());
            }

            foreach (IDaliGroup daliGroup in _liDaliGroups)
            {
                // A group whose number fails IsValidGroupNumber leaves its slot empty; when two
                // groups share a number, the later one in the list overwrites the earlier.
                if (IsValidGroupNumber(daliGroup.InstanceNumber))
                {
                    liGroupAssignments[(int)daliGroup.InstanceNumber - 1] = daliGroup.GroupAssignmentTable;
                }
            }
            return liGroupAssignments;
        }

        /// <summary>
        /// One table per group number 1..32 in group order, as CreateListOfGroupAssignmentsFromDaliGroups.
        /// </summary>
        private static List<EmptyContainerTable> CreateListOfEmptyContainersFromDaliGroups(List<IDaliGroup> _liDaliGroups)
        {
            // There is no null check here; both callers pass a list built with ToList, which is
            // never null.
            var liEmptyContainers = new List<EmptyContainerTable>();
            for (uint nGroupNumber = 1; nGroupNumber <= DaliConst.nDALI_GROUPS_MAX; nGroupNumber++)
            {
                liEmptyContainers.Add(new EmptyContainerTable());
            }

            foreach (IDaliGroup daliGroup in _liDaliGroups)
            {
                if (IsValidGroupNumber(daliGroup.InstanceNumber))
                {
                    liEmptyContainers[(int)daliGroup.InstanceNumber - 1] = daliGroup.EmptyContainerTable;
                }
            }
            return liEmptyContainers;
        }

        private static bool IsValidGroupNumber(uint _nGroupNumber)
        {
            // Both bounds are inclusive.
            return (_nGroupNumber >= DaliConst.bGROUP_NO_MIN && _nGroupNumber <= DaliConst.bGROUP_NO_MAX);
        }
        #endregion

        #region IHasBackgroundWorker members
        /// <summary>
        /// Cancels without checking whether the worker is running; DoCancelWorkerIfIsBusy below
        /// checks first.
        /// </summary>
        public void DoCancelWorker()
        {
            DoCancelLoadDaliDevicesFromEtsProject();
            return;
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (IsLoadDaliDevicesFromEtsProjectWorkerBusy())
            {
                DoCancelLoadDaliDevicesFromEtsProject();
            }
            return;
        }
        #endregion

        #region IDaliVirtualDeviceManager members

        /// <summary>
        /// The container holds the real device under the short address. It is not added to the
        /// group (the group does that when it calls this as its container factory), and the real
        /// device is not told; linking the device's side is the assignment's job.
        /// </summary>
        public IDaliRealDeviceContainer CreateDaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, byte _bShortAddress)
        {
            var realDeviceContainer = new DaliRealDeviceContainer(_daliGroup, _realDevice, _bShortAddress);
            // Hooking the container here means its changes reach VirtualDeviceChanged even before
            // the next cache fill; the second hook at fill time does not double it, because
            // registering removes the handler first.
            RegisterPropertyChangedEventForDaliVirtualDevice(realDeviceContainer);
            return realDeviceContainer;
        }

        /// <summary>
        /// The empty container is added to the group when one is given.
        /// </summary>
        public IDaliRealDeviceContainer CreateEmptyDaliRealDeviceContainer(string _sName, byte _bShortAddress, IDaliGroup _daliGroup)
        {
            var realDeviceContainer = new DaliRealDeviceContainer(_sName, _bShortAddress, _daliGroup);
            RegisterPropertyChangedEventForDaliVirtualDevice(realDeviceContainer);
            // With a null group the container exists and is hooked but is not reachable through
            // any group, so GetEnumerableOfDaliVirtualDevices and Dispose never see it.
            _daliGroup?.AddRealDeviceContainer(realDeviceContainer);
            return realDeviceContainer;
        }

        /// <summary>
        /// Marks every assigned virtual device, and every one whose commissioning was required, as
        /// commissioned, and stores the single devices.
        /// </summary>
        public void DoCommissionVirtualDaliDevicesInEtsProjectSync()
        {
            // The method name for the log is read from the current stack frame at run time.
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);

            // Devices that are neither assigned nor marked as needing commissioning keep their
            // commissioning state; groups and containers are commissioned here but not saved.
            foreach (IDaliVirtualDevice daliVirtualDevice in GetEnumerableOfDaliVirtualDevices())
            {
                if (daliVirtualDevice.IsAssigned || daliVirtualDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                {
                    daliVirtualDevice.Commission();
                }
            }

            // Every single device is written, whether or not the first pass changed it.
            foreach (IDaliSingleDevice daliSingleDevice in GetEnumerableOfDaliSingleDevices())
            {
                SaveDaliSingleDevice(daliSingleDevice);
            }
            return;
        }

        public void DoLoadVirtualDaliDevicesFromEtsProject()
        {
            // The state is reset before the asynchronous start so that a failed or cancelled load
            // leaves it at Unknown; only a successful completion sets Loaded.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            DoLoadVirtualDaliDevicesFromEtsProject(m_eDaliSystem);
            return;
        }

        public bool IsLoadDaliDevicesFromEtsProjectWorkerBusy()
        {
            return m_loadDaliVirtualDevicesFromEtsProjectWorker.IsBusy;
        }

        public void DoCancelLoadDaliDevicesFromEtsProject()
        {
            m_loadDaliVirtualDevicesFromEtsProjectWorker?.DoCancel();
            return;
        }

        public void FillGroupAssigmentsList(ref List<GroupAssignmentTable> _liGroupAssigments)
        {
            CSHelper.CreateOrClearList(ref _liGroupAssigments);
            // The result always has one entry per group number, empty where no group exists, since
            // it comes from CreateListOfGroupAssignmentsFromDaliGroups.
            _liGroupAssigments.AddRange(CreateListOfGroupAssignmentsFromDaliGroups(GetEnumerableOfDaliGroups().ToList()));
            return;
        }

        /// <summary>
        /// The first group with that number, or null.
        /// </summary>
        public IDaliGroup GetDaliGroupFromInstanceNumber(uint _nInstanceNumber)
        {
            // A linear search over the cached groups; with duplicate numbers the earlier cache
            // entry wins.
            return GetEnumerableOfDaliGroups().FirstOrDefault(daliGroup => daliGroup.InstanceNumber == _nInstanceNumber);
        }

        /// <summary>
        /// The first single device with that short address, or null.
        /// </summary>
        public IDaliSingleDevice GetDaliSingleDeviceFromShortAddress(byte _bShortAddress)
        {
            return GetEnumerableOfDaliSingleDevices().FirstOrDefault(daliSingleDevice => daliSingleDevice.ShortAddress == _bShortAddress);
        }

        /// <summary>
        /// The first selected virtual device: a group before its containers, groups before single
        /// devices. Null when nothing is selected.
        /// </summary>
        public IDaliVirtualDevice GetSelectedVirtualDevice()
        {
            return GetEnumerableOfDaliVirtualDevices().FirstOrDefault(daliVirtualDevice => IsMatchDaliDevice(daliVirtualDevice, true, null, null));
        }

        public int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups)
        {
            return GetDaliGroups(ref _liDaliGroups, null, null, null);
        }

        /// <summary>
        /// Returns the count of the filled list, which equals the number of matching groups.
        /// </summary>
        public int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            CSHelper.CreateOrClearList(ref _liDaliGroups);
            _liDaliGroups.AddRange(GetEnumerableOfDaliGroups().Where(daliGroup => IsMatchDaliDevice(daliGroup, _fnIsSelected, _enState, _enCommissioningState)));
            return _liDaliGroups.Count;
        }

        public int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices)
        {
            return GetDaliSingleDevices(ref _liDaliSingleDevices, null, null, null);
        }

        public int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            CSHelper.CreateOrClearList(ref _liDaliSingleDevices);
            _liDaliSingleDevices.AddRange(GetEnumerableOfDaliSingleDevicesMatch(_fnIsSelected, _enState, _enCommissioningState));
            return _liDaliSingleDevices.Count;
        }

        public int GetDaliVirtualDevices(ref List<IDaliVirtualDevice> _liDaliVirtualDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            CSHelper.CreateOrClearList(ref _liDaliVirtualDevices);
            _liDaliVirtualDevices.AddRange(GetEnumerableOfDaliVirtualDevicesMatch(_fnIsSelected, _enState, _enCommissioningState));
            return _liDaliVirtualDevices.Count;
        }

        public IEnumerable<IDaliGroup> GetEnumerableOfDaliGroups()
        {
            // OfType keeps only groups from the cache; containers are never in the cache and so
            // never appear here.
            return GetDaliBaseDevices().OfType<IDaliGroup>();
        }

        public IEnumerable<IDaliRealDeviceContainer> GetEnumerableOfDaliRealDeviceContainers()
        {
            // Flattens the containers of all cached groups in group order; containers created
            // without a group are not included.
            return GetEnumerableOfDaliGroups().SelectMany(daliGroup => daliGroup.AssignedRealDeviceContainers);
        }

        public IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevices()
        {
            return GetDaliBaseDevices().OfType<IDaliSingleDevice>();
        }

        public IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevicesMatch(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            return GetEnumerableOfDaliSingleDevices().Where(daliSingleDevice => IsMatchDaliDevice(daliSingleDevice, _fnIsSelected, _enState, _enCommissioningState));
        }

        /// <summary>
        /// Each group followed by its containers, then the single devices.
        /// </summary>
        public IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevices()
        {
            // Being an iterator, it reads the cache and each group's container collection only as
            // the caller advances; callers that remove or re-hook devices take a ToList snapshot
            // first.
            foreach (IDaliGroup daliGroup in GetEnumerableOfDaliGroups())
            {
                yield return daliGroup;
                foreach (IDaliRealDeviceContainer realDeviceContainer in daliGroup.AssignedRealDeviceContainers)
                {
                    yield return realDeviceContainer;
                }
            }
            foreach (IDaliSingleDevice daliSingleDevice in GetEnumerableOfDaliSingleDevices())
            {
                yield return daliSingleDevice;
            }
        }

        public IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevicesMatch(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            return GetEnumerableOfDaliVirtualDevices().Where(daliVirtualDevice => IsMatchDaliDevice(daliVirtualDevice, _fnIsSelected, _enState, _enCommissioningState));
        }

        public int GetNumberOfDaliSingleDevices()
        {
            return GetEnumerableOfDaliSingleDevices().Count();
        }

        public bool HasAssignedDaliGroup()
        {
            return GetEnumerableOfDaliGroups().Any(daliGroup => daliGroup.IsAssigned);
        }

        public bool HasAssignedDaliSingleDevice()
        {
            return GetEnumerableOfDaliSingleDevices().Any(daliSingleDevice => daliSingleDevice.IsAssigned);
        }

        public bool HasDaliGroup()
        {
            return GetEnumerableOfDaliGroups().Any();
        }

        public bool HasDaliRealDeviceContainer()
        {
            return GetEnumerableOfDaliRealDeviceContainers().Any();
        }

        public bool HasDaliSingleDevice()
        {
            return GetEnumerableOfDaliSingleDevices().Any();
        }

        /// <summary>
        /// Removes a container that holds no real device from its group and stores the empty
        /// containers. A container holding a real device is kept (false).
        /// </summary>
        public bool RemoveDaliRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // False covers a null container, one that holds a real device, one without a group,
            // and one its group refuses to remove; nothing is written in those cases.
            if (!RemoveNotAssignedDaliRealDeviceContainerWithoutSaving(_realDeviceContainer))
            {
                return false;
            }

            SaveDaliGroupsEmptyContainers();
            return true;
        }

        public int RemoveAllNotAssignedDaliRealDeviceContainers()
        {
            // Snapshots the groups with ToList so the cache is not enumerated while containers are
            // being removed.
            return RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(GetEnumerableOfDaliGroups().ToList());
        }

        public int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(IDaliGroup _daliGroup)
        {
            // A null group is skipped by the loop below, so passing null returns 0 and writes
            // nothing.
            return RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(new List<IDaliGroup>() { _daliGroup });
        }

        /// <summary>
        /// The empty containers are stored once, after all groups, and only when one was removed.
        /// </summary>
        public int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(List<IDaliGroup> _liDaliGroups)
        {
            int nCount = 0;

            foreach (IDaliGroup daliGroup in _liDaliGroups)
            {
                if (daliGroup == null)
                {
                    continue;
                }

                // The ToList snapshot is needed because removing a container changes
                // AssignedRealDeviceContainers while it would otherwise be enumerated; the helper
                // checks IsAssigned again before removing.
                foreach (IDaliRealDeviceContainer realDeviceContainer in daliGroup.AssignedRealDeviceContainers.Where(c => !c.IsAssigned).ToList())
                {
                    if (RemoveNotAssignedDaliRealDeviceContainerWithoutSaving(realDeviceContainer))
                    {
                        nCount++;
                    }
                }
            }

            // Removing three containers from two groups makes a single
            // SaveDaliGroupsEmptyContainers call and returns 3.
            if (nCount > 0)
            {
                SaveDaliGroupsEmptyContainers();
            }
            return nCount;
        }

        /// <summary>
        /// Sets the name of a group or single device, cut to the byte limit of its name parameter;
        /// the name is stored when the device reports the change. A container takes the name as the
        /// projected (assigned) name when UseProjectedName is set, else as the name, within the
        /// limits of the real-device names; a container holding a real device renames that device
        /// and stores it.
        /// </summary>
        public string RenameDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice, string _sName)
        {
            if (_daliVirtualDevice == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_daliVirtualDevice"));
            }

            // A null name is treated as an empty string, so an empty name is set and returned.
            string sResult = _sName ?? string.Empty;
            // Name limits are looked up in the device parameters of this manager's DALI system,
            // per device and instance number.
            var parameterDaliSystem = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem);

            if (_daliVirtualDevice is IDaliGroup)
            {
                // Setting Name raises PropertyChanged, and OnDaliVirtualDevice_PropertyChanged
                // writes the group to the database.
                long nameMaxSizeInByte = parameterDaliSystem.DaliGroups.GetDaliGroup(_daliVirtualDevice.InstanceNumber).GetNameMaxSizeInByte();
                sResult = ShortenName(sResult, nameMaxSizeInByte);
                _daliVirtualDevice.Name = sResult;
            }
            else if (_daliVirtualDevice is IDaliSingleDevice)
            {
                // As for groups, the single device is saved through its PropertyChanged event.
                long nameMaxSizeInByte = parameterDaliSystem.DaliSingleDevices.GetSingleDevice(_daliVirtualDevice.InstanceNumber).GetNameMaxSizeInByte();
                sResult = ShortenName(sResult, nameMaxSizeInByte);
                _daliVirtualDevice.Name = sResult;
            }
            else if (_daliVirtualDevice is IDaliRealDeviceContainer)
            {
                var realDeviceContainer = _daliVirtualDevice as IDaliRealDeviceContainer;
                IDaliRealDevice realDevice = realDeviceContainer.DaliRealDevice;

                // An empty container takes the limits of the first real device's names.
                uint nRealDeviceNumber = (realDevice != null) ? realDevice.InstanceNumber : 1u;
                var parameterDaliRealDevice = parameterDaliSystem.DaliRealDevices.GetRealDevice(nRealDeviceNumber);

                // In this branch only the container's AssignedName changes; a held real device
                // keeps its name but is still saved below.
                if (UseProjectedName)
                {
                    sResult = ShortenName(sResult, parameterDaliRealDevice.GetAssignedNameMaxSizeInByte());
                    realDeviceContainer.AssignedName = sResult;
                }
                else
                {
                    sResult = ShortenName(sResult, parameterDaliRealDevice.GetNameMaxSizeInByte());
                    // With a real device present the real device is renamed, not the container, so
                    // the container's own Name is left as it was.
                    if (realDevice != null)
                    {
                        realDevice.Name = sResult;
                    }
                    else
                    {
                        realDeviceContainer.Name = sResult;
                    }
                }

                // Real devices are saved here explicitly because
                // OnDaliVirtualDevice_PropertyChanged saves only groups and single devices.
                if (realDevice != null)
                {
                    m_databaseManager.SaveDaliRealDeviceToDatabase(m_eDaliSystem, realDevice);
                }
            }

            // Returns the possibly shortened name; for a device of any other kind the name is
            // returned unchanged and nothing is set or saved.
            return sResult;
        }

        public void SaveDaliGroup(IDaliGroup _daliGroup)
        {
            // The group's Name is read for the log before saving, so a null group throws here.
            string sArgs = string.Format("\"{0}\"", _daliGroup.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sArgs);

            m_databaseManager.SaveDaliGroupToDatabase(m_eDaliSystem, _daliGroup);
        }

        /// <summary>
        /// Stores the group assignments of all groups, with the given table for this group.
        /// </summary>
        public void SaveDaliGroupGroupAssignments(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable)
        {
            string sArgs = string.Format("\"{0}\"", _daliGroup.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sArgs);

            // The list is rebuilt from the current groups, then one slot is replaced; for group 5
            // the given table goes to index 4 and the rest is written as it stands.
            var liGroupAssignments = CreateListOfGroupAssignmentsFromDaliGroups(GetEnumerableOfDaliGroups().ToList());
            // If the group's number fails IsValidGroupNumber, the given table is dropped and only
            // the current tables are written.
            if (IsValidGroupNumber(_daliGroup.InstanceNumber))
            {
                liGroupAssignments[(int)_daliGroup.InstanceNumber - 1] = _groupAssignmentTable;
            }
            m_databaseManager.SaveDaliGroupsGroupAssignmentsToDatabase(m_eDaliSystem, liGroupAssignments);
        }

        public void SaveDaliGroupsEmptyContainers()
        {
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);

            var liEmptyContainers = CreateListOfEmptyContainersFromDaliGroups(GetEnumerableOfDaliGroups().ToList());
            m_databaseManager.SaveDaliGroupsEmptyContainersToDatabase(m_eDaliSystem, liEmptyContainers);
        }

        public void SaveDaliGroupsGroupAssignments()
        {
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);

            var liGroupAssignments = CreateListOfGroupAssignmentsFromDaliGroups(GetEnumerableOfDaliGroups().ToList());
            m_databaseManager.SaveDaliGroupsGroupAssignmentsToDatabase(m_eDaliSystem, liGroupAssignments);
        }

        public void SaveDaliGroupsGroupAssignmentsAndEmptyContainers()
        {
            // Two separate database writes in this order; the second runs only if the first
            // returns.
            SaveDaliGroupsGroupAssignments();
            SaveDaliGroupsEmptyContainers();
        }

        public void SaveDaliSingleDevice(IDaliSingleDevice _singleDevice)
        {
            string sArgs = string.Format("\"{0}\"", _singleDevice.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sArgs);

            m_databaseManager.SaveDaliSingleDeviceToDatabase(m_eDaliSystem, _singleDevice);
        }
        #endregion

        #region Overridden Type's members
        protected override void Dispose(bool _fDisposing)
        {
            // Makes a repeated Dispose do nothing.
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                // The worker is unhooked and disposed before the devices are unhooked.
                DisposeWorker();
                // The cache comes from the base class and may be null here; only devices reachable
                // through the cache are unhooked.
                if (m_daliDevicesCache != null)
                {
                    UnregisterPropertyChangedEventForDaliVirtualDevices(GetEnumerableOfDaliVirtualDevices().ToList());
                }
            }

            // The base class is disposed last, after this class has released its worker and
            // handlers.
            base.Dispose(_fDisposing);
            return;
        }
        #endregion

        #region Private helper
        private static string ShortenName(string _sName, long _nNameMaxSizeInByte)
        {
            // The limit counts UTF-8 bytes, not characters.
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > _nNameMaxSizeInByte)
            {
                // A name already within the limit is returned as the same string.
                return CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)_nNameMaxSizeInByte);
            }
            return _sName;
        }

        private bool RemoveNotAssignedDaliRealDeviceContainerWithoutSaving(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // An assigned container or one without a group is never removed; the caller gets
            // false.
            if (_realDeviceContainer == null || _realDeviceContainer.IsAssigned || _realDeviceContainer.DaliGroup == null)
            {
                return false;
            }

            // If the group refuses the removal, the container stays hooked and false is returned.
            if (!_realDeviceContainer.DaliGroup.RemoveRealDeviceContainer(_realDeviceContainer))
            {
                return false;
            }

            // Unhooked only after a successful removal, so a container that stays in its group
            // keeps reporting changes.
            UnregisterPropertyChangedEventForDaliVirtualDevice(_realDeviceContainer);
            return true;
        }
        #endregion

        #region Private workers helper
        private void DisposeWorker()
        {
            if (m_loadDaliVirtualDevicesFromEtsProjectWorker != null)
            {
                UnregisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(m_loadDaliVirtualDevicesFromEtsProjectWorker);

                m_loadDaliVirtualDevicesFromEtsProjectWorker.Dispose();
                // Clearing the field makes a second DisposeWorker do nothing and lets
                // DoCancelLoadDaliDevicesFromEtsProject skip the cancel through its
                // null-conditional call.
                m_loadDaliVirtualDevicesFromEtsProjectWorker = null;
            }
            return;
        }

        private bool GetIsWorkerBusy()
        {
            return IsLoadDaliDevicesFromEtsProjectWorkerBusy();
        }

        private void InitLoadDaliVirtualDevicesFromEtsProjectWorker()
        {
            // Creates the worker at most once; later calls leave the existing one in place.
            if (m_loadDaliVirtualDevicesFromEtsProjectWorker != null)
            {
                return;
            }
            m_loadDaliVirtualDevicesFromEtsProjectWorker = new LoadDaliVirtualDevicesFromEtsProjectWorker(m_log);
            RegisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(m_loadDaliVirtualDevicesFromEtsProjectWorker);
            return;
        }

        private void RegisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(ILoadDaliVirtualDevicesFromEtsProjectWorker _loadDaliVirtualDevicesFromEtsProjectWorker)
        {
            if (_loadDaliVirtualDevicesFromEtsProjectWorker == null)
            {
                return;
            }
            // Removing the handlers first means a repeated registration still leaves each handler
            // attached once; removing a handler that is not attached has no effect.
            UnregisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(_loadDaliVirtualDevicesFromEtsProjectWorker);

            _loadDaliVirtualDevicesFromEtsProjectWorker.CompleteEvent += OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliVirtualDevicesFromEtsProjectProgressChangedEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;
            return;
        }

        private void UnregisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(ILoadDaliVirtualDevicesFromEtsProjectWorker _loadDaliVirtualDevicesFromEtsProjectWorker)
        {
            if (_loadDaliVirtualDevicesFromEtsProjectWorker == null)
            {
                return;
            }
            _loadDaliVirtualDevicesFromEtsProjectWorker.CompleteEvent -= OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliVirtualDevicesFromEtsProjectProgressChangedEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;
            return;
        }

        private void DoLoadVirtualDaliDevicesFromEtsProject(EnumDaliSystem _eDaliSystem)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // The arguments carry the database manager and the DALI system; the asynchronous call
            // returns at once and the results arrive in
            // OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent.
            LoadDaliVirtualDevicesFromEtsProjectWorkerArgs args = new LoadDaliVirtualDevicesFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);
            m_loadDaliVirtualDevicesFromEtsProjectWorker.DoLoadDaliVirtualDevicesFromEtsProjectAsync(args);

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
            return;
        }

        private void OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error or cancellation the state goes to Unknown and the cache keeps its previous
            // devices.
            if (e.Error != null)
            {
                m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            }
            else if (e.Cancelled)
            {
                m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            }
            else
            {
                LoadDaliVirtualDevicesFromEtsProjectWorkerResult result = e.Result as LoadDaliVirtualDevicesFromEtsProjectWorkerResult;

                // Fill cache with the groups and the single devices
                var liDaliVirtualDevices = new List<IDaliVirtualDevice>();
                liDaliVirtualDevices.AddRange(result.DaliGroups);
                liDaliVirtualDevices.AddRange(result.DaliSingleDevices);
                FillDaliDevicesCacheWithDaliVirtualDevicesFromListAndRegisterPropertyChangedEvent(liDaliVirtualDevices);

                string sLog = string.Format("Virtual DALI devices loaded [{0} groups, {1} single devices]:", result.DaliGroups.Count, result.DaliSingleDevices.Count);
                LogInfoMsg(sLog);

                // The device listing is walked only when debug logging is enabled.
                if (m_log.IsDebugEnabled)
                {
                    LogDebugMsg("Virtual DALI devices:");
                    foreach (IDaliVirtualDevice daliVirtualDevice in GetEnumerableOfDaliVirtualDevices())
                    {
                        LogDebugMsg("  {0}: No.: {1,2}, SA: {2,2}, Name: {3}, State: {4}, CommissioningState: {5}", daliVirtualDevice.DaliDeviceCategory.ToString(), daliVirtualDevice.InstanceNumber, daliVirtualDevice.ShortAddress, daliVirtualDevice.Name, daliVirtualDevice.State.ToString(), daliVirtualDevice.CommissioningState.ToString());
                    }
                    ShowDebugMsgNewLine();
                }
            }

            // Listeners get the completion event only after a successful fill; a failed or
            // cancelled load fires none.
            if (m_eDaliDeviceManagerState == EnumDaliDeviceManagerState.Loaded)
            {
                FireLoadDaliDevicesFromEtsProjectCompleteEvent(e);
            }
            return;
        }

        private void OnLoadDaliVirtualDevicesFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            // Each progress report sets Loading, so a load that ends in error or cancellation
            // moves from Loading to Unknown.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;
            FireLoadDaliDevicesFromEtsProjectProgressChangedEvent(e);
            return;
        }

        private void FillDaliDevicesCacheWithDaliVirtualDevicesFromListAndRegisterPropertyChangedEvent(List<IDaliVirtualDevice> _liDaliVirtualDevices)
        {
            // The old devices must be unhooked before the cache is replaced, since afterwards they
            // can no longer be reached; otherwise they would keep raising VirtualDeviceChanged.
            UnregisterPropertyChangedEventForDaliVirtualDevices(GetEnumerableOfDaliVirtualDevices().ToList());
            m_daliDevicesCache.FillDaliDevicesCacheWithDaliDevicesFromList(_liDaliVirtualDevices);
            // Re-reading the new cache hooks the new groups, their containers and the single
            // devices.
            RegisterPropertyChangedEventForDaliVirtualDevices(GetEnumerableOfDaliVirtualDevices().ToList());
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loaded;
        }

        private void RegisterPropertyChangedEventForDaliVirtualDevices(List<IDaliVirtualDevice> _liDaliVirtualDevices)
        {
            foreach (IDaliVirtualDevice daliVirtualDevice in _liDaliVirtualDevices)
            {
                RegisterPropertyChangedEventForDaliVirtualDevice(daliVirtualDevice);
            }
            return;
        }

        private void RegisterPropertyChangedEventForDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice)
        {
            // Removing before adding keeps the handler attached once even when a device is
            // registered twice, as happens to a container created through a group and then found
            // again at cache fill.
            _daliVirtualDevice.PropertyChanged -= OnDaliVirtualDevice_PropertyChanged;
            _daliVirtualDevice.PropertyChanged += OnDaliVirtualDevice_PropertyChanged;
            return;
        }

        private void UnregisterPropertyChangedEventForDaliVirtualDevices(List<IDaliVirtualDevice> _liDaliVirtualDevices)
        {
            foreach (IDaliVirtualDevice daliVirtualDevice in _liDaliVirtualDevices)
            {
                UnregisterPropertyChangedEventForDaliVirtualDevice(daliVirtualDevice);
            }
            return;
        }

        private void UnregisterPropertyChangedEventForDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice)
        {
            _daliVirtualDevice.PropertyChanged -= OnDaliVirtualDevice_PropertyChanged;
            return;
        }

        private void FireEventVirtualDeviceChanged(IDaliVirtualDevice _daliVirtualDevice, PropertyChangedEventArgs _propertyChangedEventArgs = null)
        {
            VirtualDeviceChangedEventArgs virtualDeviceChangedEventArgs = new VirtualDeviceChangedEventArgs(_daliVirtualDevice, _propertyChangedEventArgs);
            // With no listener attached nothing is raised; the property arguments are null when
            // none are given.
            VirtualDeviceChanged?.Invoke(this, virtualDeviceChangedEventArgs);
            return;
        }

        /// <summary>
        /// A rename of a group or a single device is written to the database at once; every
        /// property change is then passed on to VirtualDeviceChanged listeners.
        /// </summary>
        private void OnDaliVirtualDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IDaliVirtualDevice daliVirtualDevice = sender as IDaliVirtualDevice;

            if (daliVirtualDevice == null)
            {
                return;
            }

            // Only the exact property name "Name" triggers a save, and only for groups and single
            // devices; a container's name, state or commissioning changes are forwarded without
            // saving.
            if (e.PropertyName == "Name")
            {
                if (daliVirtualDevice is IDaliGroup)
                {
                    SaveDaliGroup(daliVirtualDevice as IDaliGroup);
                }
                else if (daliVirtualDevice is IDaliSingleDevice)
                {
                    SaveDaliSingleDevice(daliVirtualDevice as IDaliSingleDevice);
                }
            }
            // Forwarded after any save, so listeners are told of a rename only once it has been
            // written.
            FireEventVirtualDeviceChanged(daliVirtualDevice, e);
            return;
        }
        #endregion
    }
}
