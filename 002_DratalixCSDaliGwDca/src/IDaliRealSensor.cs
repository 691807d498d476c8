using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A physical sensor made up of sensor instances that are assigned separately.
  /// </summary>
  public interface IDaliRealSensor : IDaliBaseSensor
  {
    #region Properties
    byte ShortAddress { get; set; }

    /// <summary>
    /// Long Adresse: LongAdresseByte0 => Byte0, usw.
    /// </summary>
    uint LongAddress { get; set; }
    string AssignedName { get; set; }

    List<IDaliRealSensorInstance> SensorInstances { get; }
    /// <summary>
    /// True when any of its instances is assigned.
    /// </summary>
    bool HasAssignedRealSensorInstance { get; }
    #endregion


    #region Functions
    /// <summary>
    /// Returns false when the instance was not added.
    /// </summary>
    bool AddSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance);

    IDaliRealSensorInstance GetDaliRealSensorInstance(uint _nInstanceNumber);

    /// <summary>
    /// Works out the sensor's assignment state again from its instances.
    /// </summary>
    void UpdateAssignmentState();
    #endregion
  }
}
