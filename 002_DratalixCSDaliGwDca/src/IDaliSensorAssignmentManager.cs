using Dratalix.CS.DaliGwDca.Events;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Coordinates assignments between real sensor instances and containers, using the real-sensor
  /// and sensor-channel managers.
  /// </summary>
  public interface IDaliSensorAssignmentManager
    : IHasBackgroundWorker, System.IDisposable
    , ICanFireSensorAssignmentChanged
    , ICanFireDebugMsgEvent
  {
    /// <summary>
    /// Both managers must be set before Init is called.
    /// </summary>
    IDaliRealSensorManager RealSensorManager { get; set; }

    IDaliSensorChannelManager SensorChannelManager { get; set; }

    EnumDaliSystem DaliSystem { get; }

    bool UseProjectedName { get; }

    #region Events
    event System.EventHandler<LoadDaliSensorsFromEtsProjectCompleteEventArgs> LoadDaliSensorsCompleteEvent;

    /// <summary>
    /// Abschluss der Messung
    /// </summary>
    event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliSensorsFromGatewayCompleteEvent;

    /// <summary>
    /// Status der Messung
    /// </summary>
    event System.EventHandler<ProgressChangedEventArgs> LoadDaliSensorsFromGatewayProgressChangedEvent;
    #endregion

    void Init();


    void AssignRealSensorInstanceToContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer, IDaliRealSensorInstance _daliRealSensorInstance);

    /// <summary>
    /// Returns false when the selection cannot be assigned; CanAssignSelectedSensorInstance checks
    /// this first.
    /// </summary>
    bool AssignSelectedSensorInstance();

    void DeAssignAllSensors();

    void DeAssignRealSensor(IDaliRealSensor _daliRealSensor);
    void DeAssignRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance);

    void DeAssignRealSensorInstanceFromContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer);
    bool DeAssignSelectedBaseSensor();

    bool CanAssignSelectedSensorInstance();

    bool CanAssignSensorInstance(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer, IDaliRealSensorInstance _daliRealSensorInstance);
    bool CanDeAssignBaseSensor(IDaliBaseSensor _baseSensor);

    bool CanDeAssignSelectedBaseSensor();

    /// <summary>
    /// Returns true when any sensor was removed.
    /// </summary>
    bool CheckAndRemoveUnknownDaliRealSensors(System.Collections.Generic.List<IDaliRealSensor> _liFoundExistingDaliRealSensors);

    void DoLoadDaliSensorsFromGateway(bool _fPartialCommissioning);
    void DoCancelLoadDaliSensorsFromGateway();
    bool IsLoadDaliSensorsFromGatewayWorkerBusy();
  }
}
