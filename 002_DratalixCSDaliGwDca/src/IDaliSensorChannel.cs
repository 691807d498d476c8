using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A project sensor channel grouping instance containers of one app sensor type.
  /// </summary>
  public interface IDaliSensorChannel : IDaliBaseSensor
  {
    EnumAppSensorType SensorType { get; }

    List<IDaliRealSensorInstanceContainer> SensorInstanceContainers { get; }
    bool HasAssignedRealSensorInstanceContainers { get; }

    /// <summary>
    /// Returns false when the container was not added.
    /// </summary>
    bool AddRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _sensorInstanceContainer);

    IDaliRealSensorInstanceContainer GetDaliRealSensorInstanceContainer(uint _nInstanceNumber);

    void UpdateAssignmentState();
  }
}
