using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A physical device found on the gateway or in the project, which can be assigned to virtual
  /// devices.
  /// </summary>
  public interface IDaliRealDevice : IDaliBaseDevice
  {
    #region Properties
    /// <summary>
    /// The assigned name and short address sit beside Name and ShortAddress, so the projected
    /// values are kept separate from the measured ones.
    /// </summary>
    string AssignedName { get; set; }

    byte AssignedShortAddress { get; set; }

    List<IDaliDeviceTypeAndSubInfo> DaliDeviceTypeAndSubInfos { get; set; }

    List<IDaliVirtualDevice> AssignedVirtualDevices { get; set; }
    int CountAssignedVirtualDevices { get; }

    /// <summary>
    /// True when at least one virtual device is assigned.
    /// </summary>
    bool IsAssigned { get; }

    bool IsAssignedToDaliGroup { get; }

    bool IsAssignedToDaliSingleDevice { get; }

    /// <summary>
    /// True when the device reports more than one device type.
    /// </summary>
    bool IsMultitype { get; }
    #endregion


    #region Functions
    /// <summary>
    /// Pass false to leave the commissioning state as it is, for example during bulk loading.
    /// </summary>
    void AssignVirtualDevice(IDaliVirtualDevice _virtualDevice, bool _fUpdateCommissioningState = true);
    void Commission();
    void DeAssignVirtualDevice(IDaliVirtualDevice _virtualDevice);
    void DeAssignAllVirtualDevices();



    IDaliSingleDevice GetAssignedSingleDevice();

    /// <summary>
    /// Geez Gruppen Index des Daligerätes bei Multigeräte von Hand (= 0)
    /// </summary>
    int GetIndexOfDaliDeviceType(EnumDaliDeviceType _eDeviceType);

    SubInformationOfDaliDeviceType GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType _eDeviceType);

    /// <summary>
    /// The short address that an assignment uses for this device.
    /// </summary>
    byte GetShortAddressForAssignment();

    bool HasDaliDeviceType(EnumDaliDeviceType _eDeviceType);

    #endregion
  }
}
