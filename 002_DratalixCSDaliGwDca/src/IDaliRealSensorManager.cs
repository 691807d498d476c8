using Dratalix.CS.DaliGwDca.Events;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Real-sensor manager; loading runs on a background worker and changes are reported through the
  /// sensor and instance events.
  /// </summary>
  public interface IDaliRealSensorManager
    : IDaliSensorManager
    , ICanFireDebugMsgEvent
    , IHasBackgroundWorker
    , System.IDisposable
    , ICanFireRealSensorChanged
    , ICanFireRealSensorInstanceChanged
  {
    #region Properties
    bool UseProjectedName { get; set; }
    #endregion


    #region Events
    event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliSensorsFromGatewayCompleteEvent;
    event System.EventHandler<ProgressChangedEventArgs> LoadDaliSensorsFromGatewayProgressChangedEvent;
    #endregion


    #region Functions
    void AddDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors);

    bool CanRemoveAllSelectedDaliRealSensors();

    int CountSelectedDaliRealSensors();

    void DoCancelLoadDaliSensorsFromGateway();

    /// <summary>
    /// Runs asynchronously; use IsLoadDaliSensorsFromGatewayWorkerBusy to avoid starting
    /// overlapping runs.
    /// </summary>
    void DoLoadDaliSensorsFromGateway(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, IDaliSensorAssignmentManager _daliSensorAssignmentManager, IDaliRealSensorManager _daliRealSensorManager, bool _fPartialCommissioning);

    void DoCancelLoadDaliSensorsFromEtsProject();

    void DoLoadRealDaliSensorsFromEtsProject();

    /// <summary>
    /// The existing and new lists are passed by ref and are filled from the full list of found
    /// sensors.
    /// </summary>
    void FilterExistingAndNewDaliRealSensors(List<IDaliRealSensor> _liAllDaliRealSensors, int _nNumberOfNewFoundDaliRealSensors, ref List<IDaliRealSensor> _liExistingDaliRealSensors, ref List<IDaliRealSensor> _liNewDaliRealSensors);


    int GetDaliRealSensors(ref List<IDaliRealSensor> _liDaliRealSensors);

    /// <summary>
    /// Null filters act as wildcards; the return value is the number of matches.
    /// </summary>
    int GetDaliRealSensors(ref List<IDaliRealSensor> _liDaliRealSensors, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState);

    IDaliRealSensor GetDaliRealSensorFromAssignedShortAddress(byte _bShortAddress);

    IDaliRealSensor GetDaliRealSensorFromShortAddress(byte _bShortAddress);

    /// <summary>
    /// Identifies an instance by the sensor's project short address together with the instance
    /// number.
    /// </summary>
    IDaliRealSensorInstance GetDaliRealSensorInstance(byte _bEtsShortAddressOfSensor, uint _nInstanceNumberOfAssignedSensorInstance);

    IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensors();

    IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsMatch(bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enAssignmentState);

    IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsOrderByInstanceNumber();

    IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsOrderByName();

    IEnumerable<IDaliRealSensor> GetEnumerableOfDaliRealSensorsOrderByShortAddress();


    int GetSelectedDaliRealSensors(ref List<IDaliRealSensor> _liSelectedDaliRealSensors);

    int GetSelectedDaliRealSensorInstances(ref List<IDaliRealSensorInstance> _liSelectedDaliRealSensorInstances);

    void Init(IDeviceCommunication _deviceCommunication);

    void InitNewDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors);

    bool IsLoadDaliSensorsFromGatewayWorkerBusy();

    void RemoveAllDaliRealSensors();

    /// <summary>
    /// Assigned sensors are kept; the return value is the number removed.
    /// </summary>
    int RemoveAllSelectedNotAssignedDaliRealSensors();

    bool RemoveNotAssignedDaliRealSensor(IDaliRealSensor _daliRealSensor);

    int RemoveNotAssignedDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors);

    /// <summary>
    /// Returns the name that was actually applied.
    /// </summary>
    string RenameDaliRealSensor(IDaliRealSensor _daliRealSensor, string _sName);

    void SaveDaliRealSensor(IDaliRealSensor _realSensor);

    void SaveDaliRealSensorInstance(IDaliRealSensorInstance _realSensorInstance);

    /// <summary>
    /// Call this after assignments change so that the sensor states stay current.
    /// </summary>
    void UpdateAssignmentStateOfAllDaliRealSensors();
    #endregion
  }
}
