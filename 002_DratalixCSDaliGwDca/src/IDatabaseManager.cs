using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Reads and writes the gateway's device configuration in the ETS project database and tracks
    /// the ETS programming flags.
    /// </summary>
    public interface IDatabaseManager : System.IDisposable , Dratalix.CS.DaliGwDca.Events.ICanFireEtsProgFlagChangedEvent, Dratalix.CS.DaliGwDca.Events.ICanFireDeviceLastModifiedChangedEvent, ICanFireDebugMsgEvent
    {
        // Properties
        IDevice Device { get; set; }
        IProject Project { get; }
        IDeviceParameterManager DeviceParameters { get; }
        /// <summary>
        /// Guards database access shared across threads; hold it around reads and writes.
        /// </summary>
        System.Threading.Mutex AccessMutex { get; }

        // Methods
        bool CheckIfDeviceLastModifiedChangedAndFireChangedEvent();
        /// <summary>
        /// Returns the parameter and group programming flags combined in one state value.
        /// </summary>
        EnumEtsDeviceProgState GetEtsProgFlagsPrgParGrp();
        bool GetEtsProgFlagApplicationProgramLoaded();
        void SetEtsProgFlagApplicationProgramLoaded(bool _fValue);
        bool GetEtsProgFlagCommunicationPartLoaded();
        void SetEtsProgFlagCommunicationPartLoaded(bool _fValue);
        bool GetEtsProgFlagIndividualAddressLoaded();
        void SetEtsProgFlagIndividualAddressLoaded(bool _fValue);
        bool GetEtsProgFlagMediumConfigLoaded();
        void SetEtsProgFlagMediumConfigLoaded(bool _fValue);
        bool GetEtsProgFlagParametersLoaded();
        void SetEtsProgFlagParametersLoaded(bool _fValue);
        byte GetProductVersion();
        /// <summary>
        /// Reports whether the device has a second DALI system; each DALI system is saved
        /// separately through the EnumDaliSystem argument.
        /// </summary>
        bool HasSecondDaliSystem();
        /// <summary>
        /// Prepares the manager for use.
        /// </summary>
        void Init();
        /// <summary>
        /// Removes the real devices of the given DALI system from the database.
        /// </summary>
        void DeleteDaliRealDevicesInDatabase(EnumDaliSystem _eDaliSystem);
        void DeleteDaliRealSensorsInDatabase(EnumDaliSystem _eDaliSystem);
        void SaveDaliGroupsEmptyContainersToDatabase(EnumDaliSystem _eDaliSystem, System.Collections.Generic.List<EmptyContainerTable> _liEmptyContainers);
        void SaveDaliGroupsGroupAssignmentsToDatabase(EnumDaliSystem _eDaliSystem, System.Collections.Generic.List<GroupAssignmentTable> _liGroupAssignments);
        void SaveDaliGroupToDatabase(EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup);
        void SaveDaliRealDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice);
        void SaveDaliRealDevicesToDatabase(EnumDaliSystem _eDaliSystem, System.Collections.Generic.List<IDaliRealDevice> _daliRealDevices);
        void SaveDaliRealSensorToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealSensor _daliRealSensor);
        void SaveDaliRealSensorInstanceContainerToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer);
        void SaveDaliRealSensorInstanceToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealSensorInstance _daliRealSensorInstance);
        void SaveDaliRealSensorsToDatabase(EnumDaliSystem _eDaliSystem, System.Collections.Generic.List<IDaliRealSensor> _daliRealSensors);
        void SaveDaliSensorChannelToDatabase(EnumDaliSystem _eDaliSystem, IDaliSensorChannel _daliSensorChannel);
        void SaveDaliSingleDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice);
        /// <summary>
        /// Writes the commissioning results of the listed devices for the given system.
        /// </summary>
        void SaveCommissioningData(EnumDaliSystem _eDaliSystem, System.Collections.Generic.List<IDaliBaseDevice> _daliDevices);

        /// <summary>
        /// Register and unregister pairwise, so the device's property-changed handler is never left
        /// attached twice.
        /// </summary>
        void RegisterEventHandlerDevicePropertyChanged();
        void UnregisterEventHandlerDevicePropertyChanged();
    }
}
