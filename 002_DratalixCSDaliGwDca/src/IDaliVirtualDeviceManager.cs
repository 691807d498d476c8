using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Manages the virtual devices and groups of one DALI system and the real-device containers
    /// under each group.
    /// </summary>
    public interface IDaliVirtualDeviceManager : IDaliDeviceManager, ICanFireDebugMsgEvent, IHasBackgroundWorker, System.IDisposable, Dratalix.CS.DaliGwDca.Events.ICanFireVirtualDeviceChanged
    {
        // Properties
        bool UseProjectedName { get; set; }

        // Methods
        IDaliRealDeviceContainer CreateDaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, byte _bShortAddress);
        /// <summary>
        /// Makes a container with no real device, kept only by name and short address.
        /// </summary>
        IDaliRealDeviceContainer CreateEmptyDaliRealDeviceContainer(string _sName, byte _bShortAddress, IDaliGroup _daliGroup);
        /// <summary>
        /// Runs synchronously on the calling thread, unlike the Do... load methods.
        /// </summary>
        void DoCommissionVirtualDaliDevicesInEtsProjectSync();
        /// <summary>
        /// Runs on the background worker; see IsLoadDaliDevicesFromEtsProjectWorkerBusy.
        /// </summary>
        void DoLoadVirtualDaliDevicesFromEtsProject();
        bool IsLoadDaliDevicesFromEtsProjectWorkerBusy();
        void DoCancelLoadDaliDevicesFromEtsProject();
        /// <summary>
        /// Fills the caller's list, which is passed by ref, with a group assignment table for each
        /// group.
        /// </summary>
        void FillGroupAssigmentsList(ref List<GroupAssignmentTable> _liGroupAssigments);
        IDaliGroup GetDaliGroupFromInstanceNumber(uint _nInstanceNumber);
        IDaliSingleDevice GetDaliSingleDeviceFromShortAddress(byte _bShortAddress);
        IDaliVirtualDevice GetSelectedVirtualDevice();
        int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups);
        /// <summary>
        /// A null filter argument skips that criterion; the returned count equals the entries
        /// added.
        /// </summary>
        int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
        int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices);
        int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
        int GetDaliVirtualDevices(ref List<IDaliVirtualDevice> _liDaliVirtualDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
        IEnumerable<IDaliGroup> GetEnumerableOfDaliGroups();
        IEnumerable<IDaliRealDeviceContainer> GetEnumerableOfDaliRealDeviceContainers();
        IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevices();
        IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevicesMatch(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
        IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevices();
        IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevicesMatch(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
        int GetNumberOfDaliSingleDevices();
        bool HasAssignedDaliGroup();
        bool HasAssignedDaliSingleDevice();
        bool HasDaliGroup();
        bool HasDaliRealDeviceContainer();
        bool RemoveDaliRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer);
        bool HasDaliSingleDevice();
        /// <summary>
        /// Returns how many unassigned containers were removed; zero when none were removed.
        /// </summary>
        int RemoveAllNotAssignedDaliRealDeviceContainers();
        int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(IDaliGroup _daliGroup);
        int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(List<IDaliGroup> _liDaliGroups);
        string RenameDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice, string _sName);
        void SaveDaliGroup(IDaliGroup _daliGroup);
        void SaveDaliGroupGroupAssignments(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable);
        /// <summary>
        /// The save methods below write the group assignments and the empty containers, separately
        /// or together.
        /// </summary>
        void SaveDaliGroupsEmptyContainers();
        void SaveDaliGroupsGroupAssignments();
        /// <summary>
        /// Saves both parts in one call.
        /// </summary>
        void SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
        void SaveDaliSingleDevice(IDaliSingleDevice _singleDevice);
    }
}
