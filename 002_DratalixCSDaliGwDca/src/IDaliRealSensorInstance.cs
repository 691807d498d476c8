namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// One instance of a real sensor; it can be bound to at most one container.
  /// </summary>
  public interface IDaliRealSensorInstance : IDaliBaseSensor
  {
    #region Properties
    string Name { get; }
    IDaliRealSensorInstanceContainer AssignedSensorInstanceContainer { get; }

    EnumDaliSensorInstanceType Type { get; }
    SubInformationOfDaliSensorInstanceType SubInformation { get; }

    IDaliRealSensor DaliRealSensor { get; set; }

    bool HasGenericDratalixType { get; }
    bool HasSupportedType { get; }
    bool IsAssigned { get; }
    #endregion


    #region Functions
    void AssignSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer);

    /// <summary>
    /// Check this before calling AssignSensorInstanceContainer.
    /// </summary>
    bool CanAssignRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer);

    void DeAssignSensorInstanceContainer();
    #endregion
  }
}
