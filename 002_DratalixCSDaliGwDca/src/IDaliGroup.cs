using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// The group type is taken from the least significant bit field of the selector byte; values 3 to
  /// F are reserved.
  /// </summary>
  public interface IDaliGroup : IDaliVirtualDevice
  {
    // Lighting -> 1 EVG-Container der bei mehreren ausgewählten Kurzadressen angelegt wird
    // ColourControl
    // FanControl

    // Wert DA3 Selectorbyte LSB bestimmt den Gruppentyp
    //    0x0 = Lighting
    //		0x1 = ColourControl
    //		0x2 = FanControl
    //		0x3-F = Reserved

    EnumDaliGroupType GroupType { get; }
    #region Properties
    /// <summary>
    /// One container per assigned real device, tying the group to that device's short address.
    /// </summary>
    List<IDaliRealDeviceContainer> AssignedRealDeviceContainers { get; set; }
    int CountAssignedRealDeviceContainers { get; }

    /// <summary>
    /// True while some container has no real device assigned.
    /// </summary>
    bool HasNotAssignedRealDeviceContainer { get; }

    List<IDaliRealDevice> AssignedRealDevices { get; }
    int CountAssignedRealDevices { get; }
    EmptyContainerTable EmptyContainerTable { get; }
    GroupAssignmentTable GroupAssignmentTable { get; }
    #endregion

    #region Functions
    void AddRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer);
    
    /// <summary>
    /// Uses an empty container when one exists; otherwise calls the factory with this group, the
    /// device and the short address to create a new container.
    /// </summary>
    void AssignRealDeviceOrCreateContainer(IDaliRealDevice _realDevice, byte _bShortAddressForRealDeviceContainer, System.Func<IDaliGroup, IDaliRealDevice, byte, IDaliRealDeviceContainer> _fncCreateRealDeviceContainer);
    void AssignRealDeviceToEmptyContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice);
    /// <summary>
    /// Removes the device's link only; whether its container is removed as well is up to the
    /// implementation.
    /// </summary>
    void DeAssignRealDevice(IDaliRealDevice _realDevice);
    void DeAssignAllRealDevices();

    /// <summary>
    /// Can return null when the device has no container in this group.
    /// </summary>
    IDaliRealDeviceContainer GetRealDeviceContainer(IDaliRealDevice _realDevice);
    bool RemoveRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer);
    #endregion
  }
}
