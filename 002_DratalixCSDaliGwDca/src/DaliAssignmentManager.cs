/*
 * Keeps the in-memory links between real devices and the virtual devices of one DALI system, and
 * keeps them stored. Each public assign or de-assign call checks the change, sets the link on both
 * sides, saves through the two device managers, updates the real devices' commissioning flag and
 * then fires AssignmentChanged. A handler shared by both managers waits until both report Loaded
 * and then rebuilds the links from the stored parameters. Commissioning corrects short addresses
 * synchronously, runs the gateway steps on a worker, and writes the project state in the worker's
 * completion handler.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Links real devices (ECGs) to the virtual devices of one DALI system: to groups (one container
    /// per device), to single devices and to the containers of a group. Each change is stored at
    /// once. Restores the stored links after both device managers have loaded from the project,
    /// relays the search on the gateway and commissions the DALI system in the gateway and in the
    /// project.
    /// A real device has one short address for all its assignments: the one of its single device
    /// if it has one, else its assigned short address; every container that holds it uses that
    /// short address.
    /// </summary>
    public class DaliAssignmentManager :
        DisposableBase,
        IDaliAssignmentManager,
        IHasBackgroundWorker,
        IDisposable,
        ICanFireAssignmentChanged,
        ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Raised by every public assign and de-assign call after its change is saved, carrying the
        /// virtual device that changed; DeAssignAllDevices passes null because every device may
        /// have changed.
        /// </summary>
        public event EventHandler<AssignmentChangedEventArgs> AssignmentChanged;
        /// <summary>
        /// Raised once per commissioning run. It carries the worker's own result, or a new result
        /// holding the exception when the project step after a successful gateway run throws.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> CommissionDaliDevicesCompleteEvent;
        /// <summary>
        /// Progress of the commissioning worker, passed on unchanged.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> CommissionDaliDevicesProgressChangedEvent;
        /// <summary>
        /// Raised only once both device managers are Loaded and the links are restored; its
        /// argument holds the exception of the restore, or null.
        /// </summary>
        public event EventHandler<LoadDaliDevicesFromEtsProjectCompleteEventArgs> LoadDaliDevicesCompleteEvent;
        /// <summary>
        /// Relayed unchanged from the real device manager's search on the gateway, after the
        /// outcome is logged.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;
        /// <summary>
        /// Progress of the search on the gateway, passed on unchanged from the real device manager.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;
        /// <summary>
        /// Relays the debug messages of the commissioning worker.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #region Properties

        /// <summary>
        /// The setters replace the manager without moving event subscriptions: the handlers stay on
        /// the managers given to the constructor, and Dispose unsubscribes from whichever managers
        /// are set at that time.
        /// </summary>
        public IDaliVirtualDeviceManager VirtualDeviceManager { get { return m_virtualDeviceManager; } set { m_virtualDeviceManager = value; } }
        public IDaliRealDeviceManager RealDeviceManager { get { return m_realDeviceManager; } set { m_realDeviceManager = value; } }

        /// <summary>
        /// True while the commissioning worker or the search on the gateway is running. The search
        /// state comes from the real device manager, and asking throws InvalidOperationException
        /// while that manager is null.
        /// </summary>
        public bool IsWorkerBusy
        {
            get
            {
                return IsCommissionDaliDevicesBusy() || IsLoadDaliDevicesFromGatewayWorkerBusy();
            }
        }

        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }

        public bool UseProjectedName
        {
            get
            {
                // Read from the real device manager on each access.
                return m_realDeviceManager.UseProjectedName;
            }
        }

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Every argument except the DALI system is checked for null. The first null one throws
        /// ArgumentNullException with a text that names it, before any field is set.
        /// </summary>
        public DaliAssignmentManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            if (_project == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            if (_device == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_device"));
            if (_databaseManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));
            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));

            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;
            m_deviceCommunication = _deviceCommunication;
            m_virtualDeviceManager = _daliVirtualDeviceManager;
            m_realDeviceManager = _daliRealDeviceManager;

            // Creates the commissioning worker and subscribes to it. It then subscribes to the
            // load events of both managers, so the links are restored as soon as both report
            // Loaded.
            InitCommissionDaliDevicesWorker();

            RegisterEventHandlerOfDaliRealDeviceManager(m_realDeviceManager);
            RegisterEventHandlerOfDaliVirtualDeviceManager(m_virtualDeviceManager);
        }

        #endregion

        public void Init()
        {
        }

        #region Assign

        /// <summary>
        /// Reads the current selection of both managers. False when no virtual device or no real
        /// device is selected; otherwise the answer of CanAssignDevices for that pair.
        /// </summary>
        public bool CanAssignSelectedDevices()
        {
            bool fResult = false;

            IDaliVirtualDevice daliVirtualDevice = m_virtualDeviceManager.GetSelectedVirtualDevice();
            List<IDaliRealDevice> liDaliRealDevices = GetSelectedDaliRealDevices();

            if (daliVirtualDevice != null && liDaliRealDevices.Count > 0)
            {
                fResult = CanAssignDevices(daliVirtualDevice, liDaliRealDevices);
            }

            return fResult;
        }

        /// <summary>
        /// Assigns the selected real devices to the selected virtual device; false when nothing is
        /// selected or the assignment is not possible.
        /// </summary>
        public bool AssignSelectedDevices()
        {
            // Returns false instead of throwing. The assign calls reached through AssignDevices
            // throw InvalidOperationException for any change the check rejects.
            if (!CanAssignSelectedDevices())
                return false;

            IDaliVirtualDevice daliVirtualDevice = m_virtualDeviceManager.GetSelectedVirtualDevice();
            List<IDaliRealDevice> liDaliRealDevices = GetSelectedDaliRealDevices();

            return AssignDevices(daliVirtualDevice, liDaliRealDevices);
        }

        /// <summary>
        /// A group takes any set of real devices that are not in it yet, as long as the group keeps
        /// within its number of devices; a single device and a container take exactly one real
        /// device and only while they are empty. A single device needs a real device of its device
        /// type (and, for colour control gear, of its colour type) that is not assigned to another
        /// single device. No two assigned real devices may end up with the same short address.
        /// </summary>
        public bool CanAssignDevices(IDaliVirtualDevice _virtualDevice, List<IDaliRealDevice> _liRealDevices)
        {
            // Null or empty input is rejected first, so the checks below can index the list and
            // use every entry.
            if (_virtualDevice == null || _liRealDevices == null || _liRealDevices.Count == 0)
                return false;

            // A null entry, or an entry equal to another one, makes the whole list invalid; for
            // example [A, A] has a Distinct count of 1 against a Count of 2.
            if (_liRealDevices.Contains(null) || _liRealDevices.Distinct().Count() != _liRealDevices.Count)
                return false;

            bool fResult = false;

            // When an object implements more than one of these interfaces, the first matching
            // branch decides. A virtual device of none of these types yields false.
            if (_virtualDevice is IDaliGroup)
            {
                fResult = CanAssignRealDevicesToDaliGroup(_virtualDevice as IDaliGroup, _liRealDevices);
            }
            else if (_virtualDevice is IDaliSingleDevice)
            {
                // A single device takes exactly one real device, so a list of two is rejected
                // before any other check.
                fResult = (_liRealDevices.Count == 1) && CanAssignRealToSingleDevice(_virtualDevice as IDaliSingleDevice, _liRealDevices[0]);
            }
            else if (_virtualDevice is IDaliRealDeviceContainer)
            {
                fResult = (_liRealDevices.Count == 1) && CanAssignRealDeviceToContainer(_virtualDevice as IDaliRealDeviceContainer, _liRealDevices[0]);
            }

            return fResult;
        }

        /// <summary>
        /// Wraps the device in a list so it goes through the same checks, saving and event as a
        /// list. A null device is caught here; in a list, a null entry only fails the check and
        /// would surface as InvalidOperationException instead.
        /// </summary>
        public void AssignRealDeviceToDaliGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice)
        {
            if (_realDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));

            AssignRealDevicesToDaliGroup(_daliGroup, new List<IDaliRealDevice>() { _realDevice });
        }

        /// <summary>
        /// Puts each real device into an empty container of the group or into a new container
        /// under the device's short address, then stores the group tables and the real devices.
        /// </summary>
        public void AssignRealDevicesToDaliGroup(IDaliGroup _daliGroup, List<IDaliRealDevice> _liRealDevices)
        {
            if (_daliGroup == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            if (_liRealDevices == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liRealDevices"));
            // The whole list is checked before anything is changed, so the group takes either
            // every device or none.
            if (!CanAssignDevices(_daliGroup, _liRealDevices))
                throw new InvalidOperationException(string.Format("Incorrect function call. [The real devices can't be assigned to DALI group '{0}']", _daliGroup.Name));

            // All links are changed in memory first. Then the group tables are saved once for the
            // whole list, and after that each real device.
            foreach (IDaliRealDevice realDevice in _liRealDevices)
            {
                AssignRealDeviceToDaliGroupWithoutSaving(_daliGroup, realDevice);
            }

            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            foreach (IDaliRealDevice realDevice in _liRealDevices)
            {
                SaveDaliRealDevice(realDevice);
            }
            CheckAllDaliRealDevicesForRequiredCommissioning();

            // Fired with the group itself, not with the containers that were filled or created.
            FireAssignmentChangedEvent(_daliGroup);
        }

        /// <summary>
        /// The single device's short address becomes the real device's short address; containers
        /// that already hold the real device follow it.
        /// </summary>
        public void AssignRealToSingleDevice(IDaliSingleDevice _singleDevice, IDaliRealDevice _realDevice)
        {
            if (_singleDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_singleDevice"));
            if (_realDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            if (!CanAssignRealToSingleDevice(_singleDevice, _realDevice))
                throw new InvalidOperationException(string.Format("Incorrect function call. [The real device can't be assigned to DALI single device '{0}']", _singleDevice.Name));

            // Sets the link on both sides: the single device points to the real device, and the
            // real device lists the single device among its virtual devices.
            _singleDevice.AssignRealDevice(_realDevice);
            _realDevice.AssignVirtualDevice(_singleDevice);
            // Example: a real device sits in a group container at address 5 and is assigned to a
            // single device at 9. It now uses 9, and the update below moves its container to 9 as
            // well.
            _realDevice.AssignedShortAddress = _singleDevice.ShortAddress;

            // Containers that change also get dcsCommissioningRequired. The group tables are saved
            // only when at least one container changed.
            bool fContainersChanged = UpdateShortAddressOfDaliRealDeviceContainers(_realDevice);

            SaveDaliSingleDevice(_singleDevice);
            if (fContainersChanged)
            {
                SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            }
            SaveDaliRealDevice(_realDevice);
            CheckAllDaliRealDevicesForRequiredCommissioning();

            FireAssignmentChangedEvent(_singleDevice);
        }

        /// <summary>
        /// A real device without any assignment takes the container's short address.
        /// </summary>
        public void AssignRealDeviceToContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice)
        {
            if (_realDeviceContainer == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDeviceContainer"));
            if (_realDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            if (!CanAssignRealDeviceToContainer(_realDeviceContainer, _realDevice))
                throw new InvalidOperationException(string.Format("Incorrect function call. [The real device can't be assigned to container '{0}']", _realDeviceContainer.Name));

            // An assigned real device already has the container's address, because
            // CanAssignRealDeviceToContainer demands it, so only an unassigned one needs the
            // address set.
            if (!_realDevice.IsAssigned)
            {
                _realDevice.AssignedShortAddress = _realDeviceContainer.ShortAddress;
            }

            // The container is filled through its group, so the group's own record of its
            // containers changes as well; the real device side is linked afterwards.
            _realDeviceContainer.DaliGroup.AssignRealDeviceToEmptyContainer(_realDeviceContainer, _realDevice);
            _realDevice.AssignVirtualDevice(_realDeviceContainer);

            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            SaveDaliRealDevice(_realDevice);
            CheckAllDaliRealDevicesForRequiredCommissioning();

            FireAssignmentChangedEvent(_realDeviceContainer);
        }

        #endregion

        #region De-assign

        public bool CanDeAssignSelectedDevices()
        {
            bool fResult = false;

            // True only when a virtual device is selected and CanDeAssignDevices allows it.
            IDaliVirtualDevice daliVirtualDevice = m_virtualDeviceManager.GetSelectedVirtualDevice();
            if (daliVirtualDevice != null)
            {
                fResult = CanDeAssignDevices(daliVirtualDevice);
            }

            return fResult;
        }

        /// <summary>
        /// Empties the selected virtual device: all containers of a selected group, a selected
        /// single device or a selected container. False when nothing can be de-assigned.
        /// </summary>
        public bool DeAssignSelectedDevices()
        {
            if (!CanDeAssignSelectedDevices())
                return false;

            IDaliVirtualDevice daliVirtualDevice = m_virtualDeviceManager.GetSelectedVirtualDevice();
            bool fResult = false;

            if (daliVirtualDevice is IDaliGroup)
            {
                DeAssignAllRealDevicesFromGroup(daliVirtualDevice as IDaliGroup);
                fResult = true;
            }
            else if (daliVirtualDevice is IDaliSingleDevice)
            {
                DeAssignRealFromSingleDevice(daliVirtualDevice as IDaliSingleDevice);
                fResult = true;
            }
            else if (daliVirtualDevice is IDaliRealDeviceContainer)
            {
                // A container is emptied through its group, which finds the container again by the
                // real device it holds.
                IDaliRealDeviceContainer daliRealDeviceContainer = daliVirtualDevice as IDaliRealDeviceContainer;
                DeAssignRealDeviceFromGroup(daliRealDeviceContainer.DaliGroup, daliRealDeviceContainer.DaliRealDevice);
                fResult = true;
            }

            return fResult;
        }

        public bool CanDeAssignDevices(IDaliVirtualDevice _virtualDevice)
        {
            bool fResult = false;

            // A container can be emptied only while it holds a real device and belongs to a group,
            // because emptying goes through the group. Any other virtual device only needs
            // IsAssigned; null yields false.
            if (_virtualDevice is IDaliRealDeviceContainer)
            {
                IDaliRealDeviceContainer daliRealDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;
                fResult = daliRealDeviceContainer.IsAssigned && daliRealDeviceContainer.DaliGroup != null;
            }
            else if (_virtualDevice != null)
            {
                fResult = _virtualDevice.IsAssigned;
            }

            return fResult;
        }

        public void DeAssignAllDevices()
        {
            // The ToList snapshots keep the loops off the managers' live enumerations while links
            // are cut.
            foreach (IDaliSingleDevice daliSingleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices().ToList())
            {
                if (daliSingleDevice.IsAssigned)
                {
                    // Each single device is saved at once; the groups are saved together after all
                    // of them are emptied.
                    DeAssignRealFromSingleDeviceWithoutSaving(daliSingleDevice);
                    SaveDaliSingleDevice(daliSingleDevice);
                }
            }

            foreach (IDaliGroup daliGroup in m_virtualDeviceManager.GetEnumerableOfDaliGroups().ToList())
            {
                DeAssignAllRealDevicesFromGroupWithoutSaving(daliGroup);
            }

            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            // Saves every real device, not only those that lost a link, because the loops above do
            // not collect them.
            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices().ToList())
            {
                SaveDaliRealDevice(daliRealDevice);
            }
            CheckAllDaliRealDevicesForRequiredCommissioning();

            // Null means the change is not limited to one virtual device.
            FireAssignmentChangedEvent(null);
        }

        /// <summary>
        /// The group keeps the emptied containers as empty containers.
        /// </summary>
        public void DeAssignAllRealDevicesFromGroup(IDaliGroup _daliGroup)
        {
            if (_daliGroup == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));

            // Only the real devices that were actually in a container come back, so only those are
            // saved.
            List<IDaliRealDevice> liDaliRealDevices = DeAssignAllRealDevicesFromGroupWithoutSaving(_daliGroup);

            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            foreach (IDaliRealDevice daliRealDevice in liDaliRealDevices)
            {
                SaveDaliRealDevice(daliRealDevice);
            }
            CheckAllDaliRealDevicesForRequiredCommissioning();

            FireAssignmentChangedEvent(_daliGroup);
        }

        /// <summary>
        /// Takes the real device out of its single device and out of every group it is in.
        /// </summary>
        public void DeAssignRealDevice(IDaliRealDevice _realDevice)
        {
            if (_realDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));

            // Iterates over a copy, because each de-assignment below changes the real device's
            // links.
            foreach (IDaliVirtualDevice daliVirtualDevice in _realDevice.AssignedVirtualDevices.ToList())
            {
                if (daliVirtualDevice is IDaliSingleDevice)
                {
                    // Each step is a full public call, so stores are written and AssignmentChanged
                    // fires once per link. A device in one single device and two groups fires
                    // three times.
                    DeAssignRealFromSingleDevice(daliVirtualDevice as IDaliSingleDevice);
                }
                else if (daliVirtualDevice is IDaliRealDeviceContainer)
                {
                    // The group is taken from the container; DeAssignRealDeviceFromGroup then
                    // finds the container again by the real device.
                    DeAssignRealDeviceFromGroup((daliVirtualDevice as IDaliRealDeviceContainer).DaliGroup, _realDevice);
                }
            }
        }

        /// <summary>
        /// The container of the real device stays in the group as an empty container.
        /// </summary>
        public void DeAssignRealDeviceFromGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice)
        {
            if (_daliGroup == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            if (_realDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));

            // A device that is not in the group is a call error, not a silent no-op.
            IDaliRealDeviceContainer daliRealDeviceContainer = _daliGroup.GetRealDeviceContainer(_realDevice);
            if (daliRealDeviceContainer == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. [The real device is not assigned to DALI group '{0}']", _daliGroup.Name));

            // The group empties the container, and the real device then drops it from its links.
            // The emptied container is what AssignmentChanged reports.
            _daliGroup.DeAssignRealDevice(_realDevice);
            _realDevice.DeAssignVirtualDevice(daliRealDeviceContainer);

            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            SaveDaliRealDevice(_realDevice);
            CheckAllDaliRealDevicesForRequiredCommissioning();

            FireAssignmentChangedEvent(daliRealDeviceContainer);
        }

        public void DeAssignRealFromSingleDevice(IDaliSingleDevice _singleDevice)
        {
            if (_singleDevice == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_singleDevice"));
            if (_singleDevice.AssignedRealDevice == null)
                throw new InvalidOperationException(string.Format("Incorrect property. ['{0}.{1}' is 'null', but it must be initialized before]", "_singleDevice", "AssignedRealDevice"));

            // Kept before the links are cut: afterwards the single device no longer knows its real
            // device, which must still be saved.
            IDaliRealDevice daliRealDevice = _singleDevice.AssignedRealDevice;

            DeAssignRealFromSingleDeviceWithoutSaving(_singleDevice);

            SaveDaliSingleDevice(_singleDevice);
            SaveDaliRealDevice(daliRealDevice);
            CheckAllDaliRealDevicesForRequiredCommissioning();

            FireAssignmentChangedEvent(_singleDevice);
        }

        #endregion

        #region Checks of real devices

        /// <summary>
        /// Returns true only if at least one stored real device was missing from the given list
        /// (compared by long address) and was removed after it had been de-assigned.
        /// </summary>
        public bool CheckAndRemoveUnknownDaliRealDevices(List<IDaliRealDevice> _liFoundExistingDaliRealDevices)
        {
            if (_liFoundExistingDaliRealDevices == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liFoundExistingDaliRealDevices"));

            string sMethodName = string.Format("{0}.{1}", this.GetType().Name, new StackFrame().GetMethod().Name);
            LogDebugMsg("Function '{0}(...)' called", sMethodName);

            // Stays false, and nothing is changed or saved, when every stored device is in the
            // list.
            bool fChanged = false;
            List<IDaliRealDevice> liUnknownDaliRealDevices = new List<IDaliRealDevice>();

            // 1st: find unknown real DALI devices in database (i.e. devices that don't exist physically on the bus)
            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                // Devices are matched by long address only. Example: stored devices with long
                // addresses 1, 2 and 3 against found devices 1 and 3 leave device 2 as unknown.
                if (!_liFoundExistingDaliRealDevices.Exists(rd => rd.LongAddress == daliRealDevice.LongAddress))
                {
                    liUnknownDaliRealDevices.Add(daliRealDevice);
                }
            }

            if (liUnknownDaliRealDevices.Count > 0)
            {
                LogDebugMsg("  Number of unknown real DALI devices to remove: {0}", liUnknownDaliRealDevices.Count);

                // 2nd: de-assign unknown real DALI devices (if they're assigned)
                foreach (IDaliRealDevice daliRealDevice in liUnknownDaliRealDevices)
                {
                    // Assigned unknown devices are de-assigned through the public calls, which
                    // save and fire events, so that all of them are unassigned when they are
                    // handed on for removal.
                    if (daliRealDevice.IsAssigned)
                    {
                        DeAssignRealDevice(daliRealDevice);
                    }
                }
                // 3rd: remove unknown real DALI devices from database
                m_realDeviceManager.RemoveNotAssignedDaliRealDevices(liUnknownDaliRealDevices);

                // Set after the removal call returns; an exception in the steps above leaves the
                // method without a result.
                fChanged = true;
            }

            return fChanged;
        }

        /// <summary>
        /// Sorts the changed devices of a search: a device that the real device manager recognises
        /// as a replaced device (and corrects in place, keeping its assignments) counts as an
        /// existing device, any other as a new one. Returns true when a device was corrected.
        /// </summary>
        public bool CheckChangedDaliRealDevices(List<IDaliRealDevice> _liChangedDaliRealDevices, int _nNumberOfNewFoundDaliRealDevices, ref List<IDaliRealDevice> _liExistingDaliRealDevices, ref List<IDaliRealDevice> _liNewDaliRealDevices)
        {
            if (_liChangedDaliRealDevices == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liChangedDaliRealDevices"));

            // The ref lists may come in as null and are then created. Entries already in them are
            // kept, and the sorted devices are appended.
            if (_liExistingDaliRealDevices == null)
                _liExistingDaliRealDevices = new List<IDaliRealDevice>();
            if (_liNewDaliRealDevices == null)
                _liNewDaliRealDevices = new List<IDaliRealDevice>();

            bool fChanged = false;

            foreach (IDaliRealDevice daliRealDevice in _liChangedDaliRealDevices)
            {
                // The real device manager decides whether a device replaces a stored one and
                // corrects it in place.
                if (m_realDeviceManager.CheckAndCorrectReplacedDaliRealDevice(daliRealDevice))
                {
                    LogDebugMsg("  Replaced real DALI device corrected: SA: 0x{0:X2}, LA: 0x{1:X6}", daliRealDevice.ShortAddress, daliRealDevice.LongAddress);
                    _liExistingDaliRealDevices.Add(daliRealDevice);
                    fChanged = true;
                }
                else
                {
                    _liNewDaliRealDevices.Add(daliRealDevice);
                }
            }

            // Compares the devices sorted as new with the number the search reported as new.
            // Example, starting from empty lists: 5 changed, 2 corrected, 3 new against 1 found
            // new gives 2 undetermined. They are logged and stay in the new list.
            int nCountOfUndeterminedDevices = _liNewDaliRealDevices.Count - _nNumberOfNewFoundDaliRealDevices;
            if (nCountOfUndeterminedDevices > 0)
            {
                LogWarningMsg("Undetermined real DALI devices added as new devices [{0}]", nCountOfUndeterminedDevices);
            }

            return fChanged;
        }

        /// <summary>
        /// Gives every real device without an assignment a short address that no assigned real
        /// device or single device uses and no other such device has; the
        /// lowest free short address is taken. A corrected device needs commissioning and is
        /// stored. Returns true when a short address was changed.
        /// </summary>
        public bool CorrectShortAddressesOfNotAssignedDaliRealDevices()
        {
            string sMethodName = string.Format("{0}.{1}", this.GetType().Name, new StackFrame().GetMethod().Name);
            LogDebugMsg("Function '{0}(...)' called", sMethodName);

            bool fChanged = false;
            // Addresses of all assigned real devices and of every single device, assigned or not,
            // are reserved first, so no unassigned device can take them.
            HashSet<byte> hsUsedShortAddresses = new HashSet<byte>();

            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                if (daliRealDevice.IsAssigned)
                    hsUsedShortAddresses.Add(daliRealDevice.GetShortAddressForAssignment());
            }
            foreach (IDaliSingleDevice daliSingleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices())
            {
                hsUsedShortAddresses.Add(daliSingleDevice.ShortAddress);
            }

            // Handled in instance-number order, so among unassigned devices that share an address
            // the lowest instance number keeps it and the later ones move.
            List<IDaliRealDevice> liNotAssignedDaliRealDevices = m_realDeviceManager.GetEnumerableOfDaliRealDevicesOrderByInstanceNumber().Where(rd => !rd.IsAssigned).ToList();
            foreach (IDaliRealDevice daliRealDevice in liNotAssignedDaliRealDevices)
            {
                byte bShortAddress = daliRealDevice.GetShortAddressForAssignment();
                // A valid address that is not yet reserved is kept and reserved. Example: if
                // address A is used by an assigned device, an unassigned device at A gets the
                // lowest address not yet reserved, while one at an unreserved valid address B
                // keeps B.
                if (IsValidShortAddress(bShortAddress) && !hsUsedShortAddresses.Contains(bShortAddress))
                {
                    hsUsedShortAddresses.Add(bShortAddress);
                    continue;
                }

                byte bFreeShortAddress = GetFreeShortAddress(hsUsedShortAddresses);
                // When every valid address is reserved, the device keeps its address and is only
                // logged; the loop goes on with the next device.
                if (bFreeShortAddress == DaliConst.bETS_SHORT_ADDRESS_INVALID)
                {
                    LogErrorMsg("No free short address for real DALI device (No.: {0}, SA: 0x{1:X2})", daliRealDevice.InstanceNumber, bShortAddress);
                    continue;
                }

                LogDebugMsg("  Short address of real DALI device (No.: {0}) corrected: {1} -> {2}", daliRealDevice.InstanceNumber, bShortAddress, bFreeShortAddress);
                daliRealDevice.AssignedShortAddress = bFreeShortAddress;
                daliRealDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
                hsUsedShortAddresses.Add(bFreeShortAddress);
                SaveDaliRealDevice(daliRealDevice);
                fChanged = true;
            }

            // The commissioning flags are recomputed only when an address changed.
            if (fChanged)
            {
                CheckAllDaliRealDevicesForRequiredCommissioning();
            }

            return fChanged;
        }

        #endregion

        #region Commissioning

        /// <summary>
        /// Corrects the short addresses of real devices without an assignment, then commissions the
        /// DALI devices and groups in the gateway on the worker. After a successful run both are
        /// commissioned in the project before CommissionDaliDevicesCompleteEvent fires.
        /// </summary>
        public void DoCommissioning(IDeviceCommunication _deviceCommunication, bool _fCompatibilityMode, bool _fPartialCommissioning)
        {
            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));

            // Runs on the calling thread, so the addresses are corrected and saved before the
            // worker starts.
            CorrectShortAddressesOfNotAssignedDaliRealDevices();

            // Passes this manager as the assignment manager of the run. The gateway steps run on
            // the worker, and the outcome comes back through
            // OnCommissionDaliDevicesWorker_CompleteEvent.
            m_commissionDaliDevicesWorker.DoCommissionDaliDevicesAsync(m_device, m_databaseManager, m_eDaliSystem, _fCompatibilityMode, _fPartialCommissioning, _deviceCommunication, this);
        }

        /// <summary>
        /// Stores the device types, sub information and long addresses of the real devices as the
        /// commissioned state of the DALI system, marks every real device as commissioned and
        /// stores it.
        /// </summary>
        public void DoCommissionDaliDevicesInEtsProject()
        {
            string sMethodName = string.Format("{0}.{1}", this.GetType().Name, new StackFrame().GetMethod().Name);
            LogDebugMsg("Function '{0}(...)' called", sMethodName);

            // Keyed by the EvgNumber that the real device manager fills in. The three maps are
            // written as a whole to the device search parameters of this DALI system.
            Dictionary<int, List<EnumDaliDeviceType>> dicDaliDeviceTypesWithEvgNumber = new Dictionary<int, List<EnumDaliDeviceType>>();
            Dictionary<int, List<SubInformationOfDaliDeviceType>> dicSubInfosOfDaliDeviceTypesWithEvgNumber = new Dictionary<int, List<SubInformationOfDaliDeviceType>>();
            Dictionary<int, uint> dicLongAddressesWithEvgNumber = new Dictionary<int, uint>();

            m_realDeviceManager.FillFoundRealDevicesLists(ref dicDaliDeviceTypesWithEvgNumber, ref dicSubInfosOfDaliDeviceTypesWithEvgNumber, ref dicLongAddressesWithEvgNumber);

            // Only the parameters of this manager's DALI system are written.
            IDeviceParameterDaliCommissioningDeviceSearch parameterDeviceSearch = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliCommissioning.DeviceSearch;
            parameterDeviceSearch.SetFoundRealDevicesDeviceTypes(dicDaliDeviceTypesWithEvgNumber);
            parameterDeviceSearch.SetFoundRealDevicesSubInfos(dicSubInfosOfDaliDeviceTypesWithEvgNumber);
            parameterDeviceSearch.SetFoundRealDevicesLongAddresses(dicLongAddressesWithEvgNumber);

            // Commission is called on every real device, assigned or not, and each one is saved
            // right away.
            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices().ToList())
            {
                daliRealDevice.Commission();
                SaveDaliRealDevice(daliRealDevice);
            }

            CheckAllDaliRealDevicesForRequiredCommissioning();
        }

        /// <summary>
        /// Stores the group assignment tables as the commissioned state of the DALI groups and
        /// commissions the virtual devices in the project.
        /// </summary>
        public void DoCommissionDaliGroupsInEtsProject()
        {
            string sMethodName = string.Format("{0}.{1}", this.GetType().Name, new StackFrame().GetMethod().Name);
            LogDebugMsg("Function '{0}(...)' called", sMethodName);

            List<GroupAssignmentTable> liGroupAssignments = new List<GroupAssignmentTable>();
            m_virtualDeviceManager.FillGroupAssigmentsList(ref liGroupAssignments);

            // Replaces this DALI system's stored group assignment list as a whole with the one
            // built from the current groups.
            m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliCommissioning.Groups.GroupAssignments = liGroupAssignments;

            m_virtualDeviceManager.DoCommissionVirtualDaliDevicesInEtsProjectSync();

            CheckAllDaliRealDevicesForRequiredCommissioning();
        }

        public bool IsCommissionDaliDevicesBusy()
        {
            // False when no worker exists, which is the case after Dispose.
            return (m_commissionDaliDevicesWorker != null) && m_commissionDaliDevicesWorker.IsBusy;
        }

        public void DoCancelCommissionDaliDevices()
        {
            // Does nothing once Dispose has released the worker.
            m_commissionDaliDevicesWorker?.DoCancel();
        }

        #endregion

        #region Functions for starting action asynchronously

        public void DoCancelWorker()
        {
            // Cancels only the commissioning worker; the search on the gateway is cancelled
            // through DoCancelLoadDaliDevicesFromGateway.
            DoCancelCommissionDaliDevices();
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (IsCommissionDaliDevicesBusy())
            {
                DoCancelWorker();
            }
        }

        public void DoLoadDaliDevicesFromGateway(bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            // This object is passed as the assignment manager and the real device manager is passed
            // to itself. Results arrive through the gateway events relayed below.
            m_realDeviceManager.DoLoadDaliDevicesFromGateway(m_databaseManager, m_eDaliSystem, this, m_realDeviceManager, _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);
        }

        public void DoCancelLoadDaliDevicesFromGateway()
        {
            // Throws when the property setter has left no real device manager.
            if (m_realDeviceManager == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_realDeviceManager"));

            m_realDeviceManager.DoCancelLoadDaliDevicesFromGateway();
        }

        public bool IsLoadDaliDevicesFromGatewayWorkerBusy()
        {
            if (m_realDeviceManager == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_realDeviceManager"));

            return m_realDeviceManager.IsLoadDaliDevicesFromGatewayWorkerBusy();
        }

        #endregion

        /// <summary>
        /// Unsubscribes from both managers and from the worker before the worker is disposed and
        /// cleared, so their events no longer call into this object. A second call returns at once.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed) return;

            if (_fDisposing)
            {
                UnregisterEventHandlerOfDaliRealDeviceManager(m_realDeviceManager);
                UnregisterEventHandlerOfDaliVirtualDeviceManager(m_virtualDeviceManager);

                if (m_commissionDaliDevicesWorker != null)
                {
                    UnregisterEventHandlerOfCommissionDaliDevicesWorker(m_commissionDaliDevicesWorker);
                    m_commissionDaliDevicesWorker.Dispose();
                    m_commissionDaliDevicesWorker = null;
                }
            }

            base.Dispose(_fDisposing);
        }

        #region Assignment checks (private)

        private bool CanAssignRealDevicesToDaliGroup(IDaliGroup _daliGroup, List<IDaliRealDevice> _liRealDevices)
        {
            // The group's emptied containers are used first; only the rest need new containers.
            int nCountOfEmptyContainers = _daliGroup.AssignedRealDeviceContainers.Count(c => !c.IsAssigned);
            // Example: a group with 2 empty containers that takes 3 devices needs max(0, 3 − 2) =
            // 1 new container. That 1 is added to the group's current count before the count is
            // compared with the group's limit.
            int nCountOfContainers = _daliGroup.CountAssignedRealDeviceContainers + Math.Max(0, _liRealDevices.Count - nCountOfEmptyContainers);
            if (nCountOfContainers > GetMaxNumberOfDaliRealDevicesOfDaliGroup(_daliGroup))
                return false;

            // Rejects the whole list if any device is already in the group, has an invalid
            // address, shares an address with another device in the list, or has an address
            // another assigned real device uses. For example, two unassigned devices both at
            // address A can't join one group together.
            List<byte> liShortAddresses = new List<byte>();
            foreach (IDaliRealDevice realDevice in _liRealDevices)
            {
                if (_daliGroup.GetRealDeviceContainer(realDevice) != null)
                    return false;

                byte bShortAddress = realDevice.GetShortAddressForAssignment();
                if (!IsValidShortAddress(bShortAddress) || liShortAddresses.Contains(bShortAddress))
                    return false;
                // Other devices are told apart by ID, so the device's own entry never counts as a
                // clash.
                if (IsShortAddressUsedByOtherAssignedDaliRealDevice(bShortAddress, realDevice))
                    return false;

                liShortAddresses.Add(bShortAddress);
            }

            return true;
        }

        private bool CanAssignRealToSingleDevice(IDaliSingleDevice _singleDevice, IDaliRealDevice _realDevice)
        {
            // A single device holds one real device, and a real device may belong to only one
            // single device.
            if (_singleDevice.IsAssigned || _realDevice.IsAssignedToDaliSingleDevice)
                return false;

            // The real device takes the single device's address, so that address, not the real
            // device's current one, must be valid and free.
            if (!IsValidShortAddress(_singleDevice.ShortAddress))
                return false;

            if (!IsDaliRealDeviceCompatibleToDaliSingleDevice(_singleDevice, _realDevice))
                return false;

            return !IsShortAddressUsedByOtherAssignedDaliRealDevice(_singleDevice.ShortAddress, _realDevice);
        }

        private bool CanAssignRealDeviceToContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice)
        {
            IDaliGroup daliGroup = _realDeviceContainer.DaliGroup;

            // A container without a group can't be filled, because filling goes through the group.
            if (_realDeviceContainer.IsAssigned || daliGroup == null)
                return false;

            // The group may not hold the same real device in two containers.
            if (daliGroup.GetRealDeviceContainer(_realDevice) != null)
                return false;

            byte bShortAddress = _realDeviceContainer.ShortAddress;
            if (!IsValidShortAddress(bShortAddress))
                return false;

            // An assigned real device keeps its short address, so the container must have it.
            if (_realDevice.IsAssigned && _realDevice.GetShortAddressForAssignment() != bShortAddress)
                return false;

            // For example, an unassigned device may enter a container at address A only if no
            // other assigned real device uses A.
            return !IsShortAddressUsedByOtherAssignedDaliRealDevice(bShortAddress, _realDevice);
        }

        /// <summary>
        /// A single device of the universal type takes any real device; otherwise the real device
        /// must have the single device's device type, and for colour control gear with a colour
        /// type it must support that colour type.
        /// </summary>
        private static bool IsDaliRealDeviceCompatibleToDaliSingleDevice(IDaliSingleDevice _singleDevice, IDaliRealDevice _realDevice)
        {
            EnumDaliDeviceType eDaliDeviceType = _singleDevice.DaliDeviceType;

            // Universal accepts any real device without checking types.
            if (eDaliDeviceType == EnumDaliDeviceType.Universal)
                return true;

            if (!_realDevice.HasDaliDeviceType(eDaliDeviceType))
                return false;

            // Colour support is checked only for DT8 single devices whose sub type is a defined
            // colour type; any other sub type passes once the device type matches.
            if (eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear && Enum.IsDefined(typeof(EnumDaliColourType), _singleDevice.DaliSubType))
            {
                SubInformationOfDaliDeviceType subInfo = _realDevice.GetDaliSubInfoForDaliDeviceType(eDaliDeviceType);
                // A real device without sub information for DT8 is read as bNO_SUBINFO, and its
                // colour support is whatever that value reports.
                SubInformationOfDaliDeviceType8 subInfo8 = new SubInformationOfDaliDeviceType8((subInfo != null) ? subInfo.RawValue : SubInformationOfDaliDeviceType.bNO_SUBINFO);

                switch ((EnumDaliColourType)_singleDevice.DaliSubType)
                {
                    case EnumDaliColourType.ColourTemperature: return subInfo8.Supports_ColourTemperature;
                    case EnumDaliColourType.Rgb: return subInfo8.Supports_RGB;
                    case EnumDaliColourType.Rgbw: return subInfo8.Supports_RGBW;
                    case EnumDaliColourType.XyCoordinates: return subInfo8.Supports_XY_Coordinates;
                }
            }

            return true;
        }

        private bool IsShortAddressUsedByOtherAssignedDaliRealDevice(byte _bShortAddress, IDaliRealDevice _realDevice)
        {
            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                // Only assigned devices block an address; an unassigned device at the same address
                // does not.
                if (daliRealDevice.ID != _realDevice.ID && daliRealDevice.IsAssigned && daliRealDevice.GetShortAddressForAssignment() == _bShortAddress)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Groups from the instance number nINSTANCE_NUMBER_OFFSET_OF_DALI_GROUPS_WITH_REDUCED_DALI_DEVICES
        /// on hold the reduced number of devices.
        /// </summary>
        private static int GetMaxNumberOfDaliRealDevicesOfDaliGroup(IDaliGroup _daliGroup)
        {
            if (_daliGroup.InstanceNumber >= DaliConst.nINSTANCE_NUMBER_OFFSET_OF_DALI_GROUPS_WITH_REDUCED_DALI_DEVICES)
                return (int)DaliConst.nDALI_DEVICES_PER_DALI_GROUP_MAX_REDUCED;

            return (int)DaliConst.nDALI_DEVICES_PER_DALI_GROUP_MAX;
        }

        private static bool IsValidShortAddress(byte _bShortAddress)
        {
            // Both bounds are inclusive.
            return (_bShortAddress >= DaliConst.bETS_SHORT_ADDRESS_MIN && _bShortAddress <= DaliConst.bETS_SHORT_ADDRESS_MAX);
        }

        /// <summary>
        /// The lowest short address that is not in the set, or bETS_SHORT_ADDRESS_INVALID.
        /// </summary>
        private static byte GetFreeShortAddress(HashSet<byte> _hsUsedShortAddresses)
        {
            // Counts in int, so the loop ends even for a maximum of 255, where a byte counter
            // would wrap to 0.
            for (int nShortAddress = DaliConst.bETS_SHORT_ADDRESS_MIN; nShortAddress <= DaliConst.bETS_SHORT_ADDRESS_MAX; nShortAddress++)
            {
                if (!_hsUsedShortAddresses.Contains((byte)nShortAddress))
                    return (byte)nShortAddress;
            }
            return DaliConst.bETS_SHORT_ADDRESS_INVALID;
        }

        #endregion

        #region Assignment without saving (private)

        /// <summary>
        /// Dispatches to the public assign call of the matching type. Those calls check again and
        /// throw on failure; single devices and containers use only the first entry, which
        /// CanAssignDevices has limited to one.
        /// </summary>
        private bool AssignDevices(IDaliVirtualDevice _virtualDevice, List<IDaliRealDevice> _liRealDevices)
        {
            bool fResult = false;

            if (_virtualDevice is IDaliGroup)
            {
                AssignRealDevicesToDaliGroup(_virtualDevice as IDaliGroup, _liRealDevices);
                fResult = true;
            }
            else if (_virtualDevice is IDaliSingleDevice)
            {
                AssignRealToSingleDevice(_virtualDevice as IDaliSingleDevice, _liRealDevices[0]);
                fResult = true;
            }
            else if (_virtualDevice is IDaliRealDeviceContainer)
            {
                AssignRealDeviceToContainer(_virtualDevice as IDaliRealDeviceContainer, _liRealDevices[0]);
                fResult = true;
            }

            return fResult;
        }

        /// <summary>
        /// The container that takes the real device gets the device's short address, which the
        /// device keeps as its assigned short address.
        /// </summary>
        private void AssignRealDeviceToDaliGroupWithoutSaving(IDaliGroup _daliGroup, IDaliRealDevice _realDevice)
        {
            byte bShortAddress = _realDevice.GetShortAddressForAssignment();

            // The group fills an empty container or creates one with the given factory. The
            // container is found again afterwards by the real device.
            _daliGroup.AssignRealDeviceOrCreateContainer(_realDevice, bShortAddress, m_virtualDeviceManager.CreateDaliRealDeviceContainer);

            IDaliRealDeviceContainer daliRealDeviceContainer = _daliGroup.GetRealDeviceContainer(_realDevice);
            // Setting the address explicitly gives a reused empty container the device's address
            // too.
            daliRealDeviceContainer.ShortAddress = bShortAddress;

            _realDevice.AssignVirtualDevice(daliRealDeviceContainer);
            _realDevice.AssignedShortAddress = bShortAddress;
        }

        private List<IDaliRealDevice> DeAssignAllRealDevicesFromGroupWithoutSaving(IDaliGroup _daliGroup)
        {
            List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();

            // A copy, since the group changes its containers while devices are taken out.
            // Containers that are already empty are skipped.
            foreach (IDaliRealDeviceContainer daliRealDeviceContainer in _daliGroup.AssignedRealDeviceContainers.ToList())
            {
                IDaliRealDevice daliRealDevice = daliRealDeviceContainer.DaliRealDevice;
                if (daliRealDevice != null)
                {
                    _daliGroup.DeAssignRealDevice(daliRealDevice);
                    daliRealDevice.DeAssignVirtualDevice(daliRealDeviceContainer);
                    liDaliRealDevices.Add(daliRealDevice);
                }
            }

            return liDaliRealDevices;
        }

        /// <summary>
        /// The real device keeps the single device's short address as its assigned short address,
        /// so the containers that still hold it stay valid.
        /// </summary>
        private void DeAssignRealFromSingleDeviceWithoutSaving(IDaliSingleDevice _singleDevice)
        {
            IDaliRealDevice daliRealDevice = _singleDevice.AssignedRealDevice;

            // The single device drops the real device first, and the real device then drops the
            // single device from its links.
            _singleDevice.DeAssignRealDevice();
            daliRealDevice.DeAssignVirtualDevice(_singleDevice);
        }

        /// <summary>
        /// Sets the short address of every container that holds the real device to the device's
        /// short address; true when one changed.
        /// </summary>
        private bool UpdateShortAddressOfDaliRealDeviceContainers(IDaliRealDevice _realDevice)
        {
            bool fChanged = false;
            // The target address is read once and every container of the device is compared with
            // it.
            byte bShortAddress = _realDevice.GetShortAddressForAssignment();

            // Single devices in the list are skipped; only containers are updated.
            foreach (IDaliVirtualDevice daliVirtualDevice in _realDevice.AssignedVirtualDevices)
            {
                IDaliRealDeviceContainer daliRealDeviceContainer = daliVirtualDevice as IDaliRealDeviceContainer;
                if (daliRealDeviceContainer != null && daliRealDeviceContainer.ShortAddress != bShortAddress)
                {
                    daliRealDeviceContainer.ShortAddress = bShortAddress;
                    daliRealDeviceContainer.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
                    fChanged = true;
                }
            }

            return fChanged;
        }

        #endregion

        #region Loading from the ETS project

        private void RegisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_daliRealDeviceManager == null)
                return;

            // NOTE: Be on the safe side. Avoids invalid multiple subscription.
            UnregisterEventHandlerOfDaliRealDeviceManager(_daliRealDeviceManager);

            // The same handler is attached to both managers. It does nothing until both report
            // Loaded.
            _daliRealDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent);
            // Results of the search on the gateway are relayed to this object's own events.
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayCompleteEvent);
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayProgressChangedEvent += new EventHandler<ProgressChangedEventArgs>(OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayProgressChangedEvent);
        }

        private void UnregisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_daliRealDeviceManager == null)
                return;

            // Removing a handler that is not attached has no effect, which lets Register call this
            // first.
            _daliRealDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent);
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayCompleteEvent);
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayProgressChangedEvent -= new EventHandler<ProgressChangedEventArgs>(OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayProgressChangedEvent);
        }

        private void RegisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _daliVirtualDeviceManager)
        {
            if (_daliVirtualDeviceManager == null)
                return;

            // NOTE: Be on the safe side. Avoids invalid multiple subscription.
            UnregisterEventHandlerOfDaliVirtualDeviceManager(_daliVirtualDeviceManager);

            // Only the project load event is subscribed on the virtual manager.
            _daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent);
        }

        private void UnregisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _daliVirtualDeviceManager)
        {
            if (_daliVirtualDeviceManager == null)
                return;

            _daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent);
        }

        private void OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            // The two managers may complete on different threads; the links are restored by one at
            // a time. Restoring is repeatable: links that exist are left as they are.
            lock (m_oLoadLock)
            {
                // wait until the real and the virtual DALI devices are loaded, then...
                bool fIsRealDaliDeviceManagerLoaded = m_realDeviceManager.State == EnumDaliDeviceManagerState.Loaded;
                // Whichever manager finishes last passes this check; an earlier call returns
                // without firing LoadDaliDevicesCompleteEvent.
                bool fIsVirtualDaliDeviceManagerLoaded = m_virtualDeviceManager.State == EnumDaliDeviceManagerState.Loaded;
                if (!fIsRealDaliDeviceManagerLoaded || !fIsVirtualDaliDeviceManagerLoaded)
                    return;

                // A failing restore is caught, so LoadDaliDevicesCompleteEvent still fires and
                // carries the exception.
                Exception exError = null;

                try
                {
                    AssignDaliRealDevicesToDaliVirtualDevicesAfterLoadingFromEtsProject();

                    CheckAllDaliRealDevicesForRequiredCommissioning();

                    if (m_log.IsDebugEnabled)
                    {
                        LogDebugOutputForLoadedDaliDevices();
                    }
                }
                catch (Exception e1)
                {
                    exError = e1;
                }

                // Fired inside the lock, so its handlers run before another load completion can
                // restore links.
                FireLoadDaliDevicesCompleteEvent(exError);
            }
        }

        /// <summary>
        /// Rebuilds the in-memory links from what is stored: a single device stored as assigned
        /// gets the real device with its short address; a group gets, for each short address of its
        /// stored group assignment table, the real device with that short address, in the empty
        /// container with that short address or else in a new container. The real device is found
        /// by its assigned short address, else by the short address it uses for assignments.
        /// Commissioning states stay as loaded; nothing is saved.
        /// </summary>
        private void AssignDaliRealDevicesToDaliVirtualDevicesAfterLoadingFromEtsProject()
        {
            // Links are rebuilt only from this DALI system's stored parameters.
            IDeviceParameterDaliSystem parameterDaliSystem = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem);

            // Single devices that are already linked are skipped, so a repeated restore leaves
            // them unchanged.
            foreach (IDaliSingleDevice daliSingleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices().ToList())
            {
                if (daliSingleDevice.IsAssigned)
                    continue;
                // Only single devices that the stored parameters mark as assigned are linked.
                if (!parameterDaliSystem.DaliSingleDevices.GetSingleDevice(daliSingleDevice.InstanceNumber).IsAssigned)
                    continue;

                IDaliRealDevice daliRealDevice = GetDaliRealDeviceForShortAddress(daliSingleDevice.ShortAddress);
                // A missing real device, or one already in another single device, is logged, and
                // the single device stays unassigned.
                if (daliRealDevice == null || daliRealDevice.IsAssignedToDaliSingleDevice)
                {
                    LogErrorMsg("Couldn't assign real DALI device to single device (Name: '{0}', No.: {1}). Real device (SA: {2}) not found.", daliSingleDevice.Name, daliSingleDevice.InstanceNumber, daliSingleDevice.ShortAddress);
                    continue;
                }

                // The state is read before AssignRealDevice and written back after it, so the
                // loaded state survives the link.
                EnumDaliDeviceCommissioningState eCommissioningState = daliSingleDevice.CommissioningState;
                daliSingleDevice.AssignRealDevice(daliRealDevice);
                daliSingleDevice.CommissioningState = eCommissioningState;
                daliRealDevice.AssignVirtualDevice(daliSingleDevice, false);
            }

            List<GroupAssignmentTable> liGroupAssignments = parameterDaliSystem.DaliGroups.GroupAssignments;

            foreach (IDaliGroup daliGroup in m_virtualDeviceManager.GetEnumerableOfDaliGroups().ToList())
            {
                // Group tables are stored by position, so group number n uses index n − 1. A group
                // without a table is skipped; for example, number 5 with 4 tables gives index 4,
                // which is out of range.
                int nIndex = (int)daliGroup.InstanceNumber - 1;
                if (nIndex < 0 || nIndex >= liGroupAssignments.Count)
                    continue;

                EnumDaliDeviceCommissioningState eCommissioningState = daliGroup.CommissioningState;

                foreach (byte bShortAddress in liGroupAssignments[nIndex].GetShortAddresses())
                {
                    IDaliRealDevice daliRealDevice = GetDaliRealDeviceForShortAddress(bShortAddress);
                    if (daliRealDevice == null)
                    {
                        LogErrorMsg("Couldn't assign real DALI device to group (Name: '{0}', No.: {1}). Real device (SA: {2}) not found.", daliGroup.Name, daliGroup.InstanceNumber, bShortAddress);
                        continue;
                    }
                    // Devices already in the group are skipped, so a second restore adds nothing.
                    if (daliGroup.GetRealDeviceContainer(daliRealDevice) != null)
                        continue;

                    // An empty container with the same address is reused before a new one is
                    // created.
                    IDaliRealDeviceContainer daliRealDeviceContainer = daliGroup.AssignedRealDeviceContainers.Find(c => !c.IsAssigned && c.ShortAddress == bShortAddress);
                    if (daliRealDeviceContainer != null)
                    {
                        daliGroup.AssignRealDeviceToEmptyContainer(daliRealDeviceContainer, daliRealDevice);
                    }
                    else
                    {
                        daliRealDeviceContainer = m_virtualDeviceManager.CreateDaliRealDeviceContainer(daliGroup, daliRealDevice, bShortAddress);
                        daliGroup.AddRealDeviceContainer(daliRealDeviceContainer);
                    }
                    // Every restored container takes the group's loaded state, and the group's own
                    // state is written back after the loop.
                    daliRealDeviceContainer.CommissioningState = eCommissioningState;
                    daliRealDevice.AssignVirtualDevice(daliRealDeviceContainer, false);
                }

                daliGroup.CommissioningState = eCommissioningState;
            }
        }

        private IDaliRealDevice GetDaliRealDeviceForShortAddress(byte _bShortAddress)
        {
            // The assigned short address is tried first; if no device has it, the first device in
            // manager order whose assignment address matches is taken.
            IDaliRealDevice daliRealDevice = m_realDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(_bShortAddress);
            if (daliRealDevice == null)
            {
                daliRealDevice = m_realDeviceManager.GetEnumerableOfDaliRealDevices().FirstOrDefault(rd => rd.GetShortAddressForAssignment() == _bShortAddress);
            }
            return daliRealDevice;
        }

        private void OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            string sClassName = GetType().Name;
            // Error, cancel and success are only logged here; the arguments go on unchanged.
            if (e.Error != null)
            {
                LogDebugMsg("{0}: Searching real DALI devices failed", sClassName);
                LogDebugMsg("{0}: {1}", sClassName, e.Error.Message);
            }
            else if (e.Cancelled)
            {
                LogDebugMsg("{0}: Searching real DALI devices cancelled", sClassName);
            }
            else
            {
                LogDebugMsg("{0}: Searching real DALI devices successful", sClassName);
            }

            FireLoadDaliDevicesFromGatewayCompleteEvent(e);
        }

        private void OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            FireLoadDaliDevicesFromGatewayProgressChangedEvent(e);
        }

        #endregion

        #region Commissioning worker

        private void InitCommissionDaliDevicesWorker()
        {
            // Returns at once if a worker exists, so a second call does not replace it.
            if (m_commissionDaliDevicesWorker != null)
                return;

            m_commissionDaliDevicesWorker = new CommissionDaliDevicesWorker(m_log);
            RegisterEventHandlerOfCommissionDaliDevicesWorker(m_commissionDaliDevicesWorker);
        }

        private void RegisterEventHandlerOfCommissionDaliDevicesWorker(ICommissionDaliDevicesWorker _commissionDaliDevicesWorker)
        {
            // Detaches first, so a repeated call does not attach the handlers twice.
            UnregisterEventHandlerOfCommissionDaliDevicesWorker(_commissionDaliDevicesWorker);
            _commissionDaliDevicesWorker.CompleteEvent += this.OnCommissionDaliDevicesWorker_CompleteEvent;
            _commissionDaliDevicesWorker.ProgressChangedEvent += this.OnCommissionDaliDevicesWorker_ProgressChangedEvent;
            _commissionDaliDevicesWorker.DebugMessageEvent += this.OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfCommissionDaliDevicesWorker(ICommissionDaliDevicesWorker _commissionDaliDevicesWorker)
        {
            _commissionDaliDevicesWorker.CompleteEvent -= this.OnCommissionDaliDevicesWorker_CompleteEvent;
            _commissionDaliDevicesWorker.ProgressChangedEvent -= this.OnCommissionDaliDevicesWorker_ProgressChangedEvent;
            _commissionDaliDevicesWorker.DebugMessageEvent -= this.OnDebugMessageEvent;
        }

        /// <summary>
        /// After the gateway has taken the devices and groups, the project records them as
        /// commissioned. An error while doing so is reported through the relayed event.
        /// </summary>
        private void OnCommissionDaliDevicesWorker_CompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            RunWorkerCompletedEventArgs eResult = e;

            // Error and cancel are passed on as they came. The project is written only after a
            // gateway run that neither failed nor was cancelled.
            if (e.Error != null)
            {
                LogErrorMsg("Commissioning of DALI devices failed: {0}", e.Error.Message);
            }
            else if (e.Cancelled)
            {
                LogInfoMsg("Commissioning of DALI devices cancelled");
            }
            else
            {
                try
                {
                    // Devices first, then groups. If the device step throws, the group step does
                    // not run, and the project keeps the new device state without the new group
                    // state.
                    DoCommissionDaliDevicesInEtsProject();
                    DoCommissionDaliGroupsInEtsProject();
                    LogInfoMsg("Commissioning of DALI devices successful");
                }
                catch (Exception ex)
                {
                    LogErrorMsg("Commissioning of DALI devices in ETS project failed: {0}", ex.Message);
                    // The replacement result has no value, the exception as its error, and
                    // Cancelled false.
                    eResult = new RunWorkerCompletedEventArgs(null, ex, false);
                }
            }

            FireCommissionDaliDevicesCompleteEvent(eResult);
        }

        private void OnCommissionDaliDevicesWorker_ProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            FireCommissionDaliDevicesProgressChangedEvent(e);
        }

        #endregion

        #region Saving and firing events

        private List<IDaliRealDevice> GetSelectedDaliRealDevices()
        {
            List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();
            // The manager fills a fresh list; an empty list means nothing is selected.
            m_realDeviceManager.GetSelectedDaliRealDevices(ref liDaliRealDevices);
            return liDaliRealDevices;
        }

        private void SaveDaliRealDevice(IDaliRealDevice _daliRealDevice)
        {
            m_realDeviceManager.SaveDaliRealDevice(_daliRealDevice);
        }

        private void SaveDaliSingleDevice(IDaliSingleDevice _daliSingleDevice)
        {
            m_virtualDeviceManager.SaveDaliSingleDevice(_daliSingleDevice);
        }

        private void SaveDaliGroupsGroupAssignmentsAndEmptyContainers()
        {
            m_virtualDeviceManager.SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
        }

        /// <summary>
        /// Every public change ends with this call, after its save, so the commissioning flag
        /// follows the stored links.
        /// </summary>
        private void CheckAllDaliRealDevicesForRequiredCommissioning()
        {
            m_realDeviceManager.CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();
        }

        protected void FireAssignmentChangedEvent(IDaliVirtualDevice _daliVirtualDevice)
        {
            AssignmentChangedEventArgs e = new AssignmentChangedEventArgs(_daliVirtualDevice);
            // Handlers run on the calling thread; without handlers nothing happens.
            AssignmentChanged?.Invoke(this, e);
        }

        protected void FireLoadDaliDevicesCompleteEvent(Exception _exError)
        {
            LoadDaliDevicesFromEtsProjectCompleteEventArgs e = new LoadDaliDevicesFromEtsProjectCompleteEventArgs(_exError);
            LoadDaliDevicesCompleteEvent?.Invoke(this, e);
        }

        protected void FireLoadDaliDevicesFromGatewayCompleteEvent(RunWorkerCompletedEventArgs _e)
        {
            LoadDaliDevicesFromGatewayCompleteEvent?.Invoke(this, _e);
        }

        protected void FireLoadDaliDevicesFromGatewayProgressChangedEvent(ProgressChangedEventArgs _e)
        {
            LoadDaliDevicesFromGatewayProgressChangedEvent?.Invoke(this, _e);
        }

        protected void FireCommissionDaliDevicesCompleteEvent(RunWorkerCompletedEventArgs _e)
        {
            CommissionDaliDevicesCompleteEvent?.Invoke(this, _e);
        }

        protected void FireCommissionDaliDevicesProgressChangedEvent(ProgressChangedEventArgs _e)
        {
            CommissionDaliDevicesProgressChangedEvent?.Invoke(this, _e);
        }

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        #endregion

        #region Logging

        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // Example: an enum value of 1 gives the prefix "DALI system 1> ".
            return String.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            // The prefix goes in front of the format text, and the placeholders in _sFormat keep
            // their numbers because the prefix contains none.
            return String.Format("{0}{1}", GetDaliSystemPrefix(DaliSystem), _sFormat);
        }

        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            m_log.Debug(GetFormatStringWithDaliSystemPrefix(_sFormat), _obj);
        }

        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(GetFormatStringWithDaliSystemPrefix(_sFormat), _obj);
        }

        private void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            m_log.Warning(GetFormatStringWithDaliSystemPrefix(_sFormat), _obj);
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            m_log.Error(GetFormatStringWithDaliSystemPrefix(_sFormat), _obj);
        }

        private void LogDebugOutputForLoadedDaliDevices()
        {
            LogDebugMsg("DALI devices loaded:");

            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                // Reached only with debug logging enabled, from the load handler.
                LogDebugMsg("  Real device No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, State: {4}", daliRealDevice.InstanceNumber, daliRealDevice.Name, daliRealDevice.ShortAddress, daliRealDevice.LongAddress, daliRealDevice.State.ToString());
            }
            foreach (IDaliVirtualDevice daliVirtualDevice in m_virtualDeviceManager.GetEnumerableOfDaliVirtualDevices())
            {
                LogDebugMsg("  Virtual device No.: {0,2}, Name: {1}, Category: {2}, State: {3}", daliVirtualDevice.InstanceNumber, daliVirtualDevice.Name, daliVirtualDevice.DaliDeviceCategory.ToString(), daliVirtualDevice.State.ToString());
            }
        }

        #endregion

        private ILogger m_log;
        private readonly IProject m_project;
        private IDevice m_device;

        /// <summary>
        /// DALI system (enum.: DALI system 1; DALI system 2)
        /// </summary>
        protected EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Provides access to the device parameters in the ETS project
        /// </summary>
        protected IDatabaseManager m_databaseManager;

        private IDeviceCommunication m_deviceCommunication;

        /// <summary>
        /// Both managers can also be read and replaced through the public properties.
        /// </summary>
        private IDaliVirtualDeviceManager m_virtualDeviceManager;
        private IDaliRealDeviceManager m_realDeviceManager;

        /// <summary>
        /// Created in the constructor and set to null by Dispose; the busy and cancel calls check
        /// for null.
        /// </summary>
        private ICommissionDaliDevicesWorker m_commissionDaliDevicesWorker;

        /// <summary>
        /// Lock of the load handler; it makes the restore of links run for one completion at a time
        /// when both managers finish close together.
        /// </summary>
        private readonly object m_oLoadLock = new object();
    }
}
