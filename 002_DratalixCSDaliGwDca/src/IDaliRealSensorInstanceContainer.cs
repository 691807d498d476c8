namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// The project side of a sensor instance; it may hold prepared address values before the real
  /// assignment happens.
  /// </summary>
  public interface IDaliRealSensorInstanceContainer : IDaliBaseSensor
  {

    #region Properties
    EnumDaliSensorInstanceType Type { get; }
    SubInformationOfDaliSensorInstanceType SubInformation { get; }
    string Name { get; }

    string AssignedName { get; }

    IDaliSensorChannel DaliSensorChannel { get; set; }

    IDaliRealSensorInstance AssignedSensorInstance { get; }
    byte EtsShortAddressOfSensor { get; }
    uint InstanceNumberOfAssignedSensorInstance { get; }
    bool IsAssigned { get; }
    /// <summary>
    /// When true, the prepared short address and instance number identify the instance to assign.
    /// </summary>
    bool IsPreparedForAssignment { get; }
    byte PreparedEtsShortAddressOfAssignedSensor { get; }
    uint PreparedInstanceNumberOfAssignedSensorInstance { get; }
    #endregion


    #region Functions
    void AssignRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance);

    /// <summary>
    /// Check this before calling AssignRealSensorInstance.
    /// </summary>
    bool CanAssignRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance);

    void DeAssignRealSensorInstance();
    #endregion
  }
}
