namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Links exactly one group to at most one real device.
  /// </summary>
  public interface IDaliRealDeviceContainer : IDaliVirtualDevice
  {
    #region Properties
    string AssignedName { get; set; }
    IDaliGroup DaliGroup { get; }
    IDaliRealDevice DaliRealDevice { get; }
    #endregion

    #region Functions
    /// <summary>
    /// Sets DaliRealDevice; DeAssignRealDevice leaves the container empty but in its group.
    /// </summary>
    void AssignRealDevice(IDaliRealDevice _daliRealDevice);

    void DeAssignRealDevice();

    #endregion
  }
}
