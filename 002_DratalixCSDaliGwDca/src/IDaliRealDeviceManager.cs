using Dratalix.CS.DaliGwDca.Events;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Real-device manager; loading from the gateway and from the project runs on a background
  /// worker.
  /// </summary>
  public interface IDaliRealDeviceManager
    : IDaliDeviceManager
    , ICanFireDebugMsgEvent
    , IHasBackgroundWorker
    , System.IDisposable
    , ICanFireCommissioningRequiredChangedEvent
    , ICanFireRealDeviceChanged
  {

    #region Properties
    /// <summary>
    /// True when some real device is assigned more than once.
    /// </summary>
    bool MultiAssignedDaliRealDeviceExists { get; }

    /// <summary>
    /// Set by CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag; changes are reported
    /// through the commissioning-required event.
    /// </summary>
    bool IsCommissioningRequired { get; }

    /// <summary>
    /// Chooses whether the projected name or the measured name is shown.
    /// </summary>
    bool UseProjectedName { get; set; }
    #endregion


    #region Events
    /// <summary>
    /// Messung
    /// </summary>
    event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;
    event System.EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;
    #endregion


    #region Functions
    #region Liste DaliRealDevices
    void AddDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices);

    bool CanRemoveAllSelectedDaliRealDevices();

    void CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();

    /// <summary>
    /// Returns true when the device was found to be replaced and was corrected.
    /// </summary>
    bool CheckAndCorrectReplacedDaliRealDevice(IDaliRealDevice _daliRealDeviceToCheck);


    void DoCancelLoadDaliDevicesFromGateway();

    /// <summary>
    /// Runs asynchronously; progress and completion arrive through the gateway events. Check
    /// IsLoadDaliDevicesFromGatewayWorkerBusy before starting another run.
    /// </summary>
    void DoLoadDaliDevicesFromGateway(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, IDaliAssignmentManager _daliAssignmentManager, IDaliRealDeviceManager _daliRealDeviceManager, bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness);

    bool IsLoadDaliDevicesFromGatewayWorkerBusy();


    void DoCancelLoadDaliDevicesFromEtsProject();

    void DoLoadRealDaliDevicesFromEtsProject();

    /// <summary>
    /// Sorts the found devices into changed, existing and new lists, which are passed by ref so the
    /// caller's lists are filled.
    /// </summary>
    void FilterExistingAndNewDaliRealDevices(List<IDaliRealDevice> _liAllDaliRealDevices, int _nNumberOfNewFoundDaliRealDevices, ref List<IDaliRealDevice> _liChangedDaliRealDevices, ref List<IDaliRealDevice> _liExistingDaliRealDevices, ref List<IDaliRealDevice> _liNewDaliRealDevices);

    /// <summary>
    /// All three dictionaries are keyed by the same EVG number.
    /// </summary>
    void FillFoundRealDevicesLists(ref Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber, ref Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber, ref Dictionary<int, uint> _dicLongAddressesWithEvgNumber);
    #endregion


    /// <summary>
    /// Looks up by projected short address, while GetDaliRealDeviceFromShortAddress uses the
    /// measured one.
    /// </summary>
    IDaliRealDevice GetDaliRealDeviceFromAssignedShortAddress(byte _bShortAddress);

    IDaliRealDevice GetDaliRealDeviceFromShortAddress(byte _bShortAddress);

    int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices);

    int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

    IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevices();
    IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesMatch(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);
    IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByInstanceNumber();

    IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByName();

    IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByShortAddress();

    int GetSelectedDaliRealDevices(ref List<IDaliRealDevice> _liSelectedDaliRealDevices);

    void Init(IDeviceCommunication _deviceCommunication);

    void InitNewDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices);

    void RemoveAllDaliRealDevices();

    /// <summary>
    /// Devices that are still assigned are kept; the return value is the number removed.
    /// </summary>
    int RemoveAllSelectedNotAssignedDaliRealDevices();

    bool RemoveNotAssignedDaliRealDevice(IDaliRealDevice _daliRealDevice);

    int RemoveNotAssignedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices);

    /// <summary>
    /// Returns the name that was actually applied, which can differ from the one passed in.
    /// </summary>
    string RenameDaliRealDevice(IDaliRealDevice _daliRealDevice, string _sName);

    void SaveDaliRealDevice(IDaliRealDevice _realDevice);
    #endregion
  }
}
