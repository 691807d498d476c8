/*
 * Declares the contract for a manager that links real devices to virtual devices, groups, single
 * devices and containers, and that runs commissioning and gateway loading as background work.
 * Assignment methods are paired with Can... checks. Each background operation has events to report
 * on it, plus a busy query and a cancel method.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Implementers must also supply Dispose, background-worker access, and the assignment-changed
    /// and debug-message events from the inherited interfaces.
    /// </summary>
    public interface IDaliAssignmentManager : IHasBackgroundWorker, System.IDisposable, Dratalix.CS.DaliGwDca.Events.ICanFireAssignmentChanged, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Both managers are settable, so an implementation can be given its real and virtual
        /// device sources from outside.
        /// </summary>
        IDaliRealDeviceManager RealDeviceManager { get; set; }
        IDaliVirtualDeviceManager VirtualDeviceManager { get; set; }

        EnumDaliSystem DaliSystem { get; }
        bool UseProjectedName { get; }

        /// <summary>
        /// These events use the standard BackgroundWorker argument types, so handlers can read
        /// Cancelled, Error, Result and ProgressPercentage.
        /// </summary>
        event System.EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs> CommissionDaliDevicesCompleteEvent;
        event System.EventHandler<System.ComponentModel.ProgressChangedEventArgs> CommissionDaliDevicesProgressChangedEvent;

        /// <summary>
        /// Project loading reports completion with its own argument type and declares no progress
        /// event.
        /// </summary>
        event System.EventHandler<Dratalix.CS.DaliGwDca.Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs> LoadDaliDevicesCompleteEvent;

        event System.EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;
        event System.EventHandler<System.ComponentModel.ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;

        void Init();

        bool CanAssignSelectedDevices();

        bool CanDeAssignSelectedDevices();

        /// <summary>
        /// These parameterised checks let a caller test one specific pairing rather than the
        /// current selection.
        /// </summary>
        bool CanAssignDevices(IDaliVirtualDevice _virtualDevice, List<IDaliRealDevice> _liRealDevices);
        bool CanDeAssignDevices(IDaliVirtualDevice _virtualDevice);

        bool CheckAndRemoveUnknownDaliRealDevices(List<IDaliRealDevice> _liFoundExistingDaliRealDevices);
        /// <summary>
        /// Both lists are passed by ref, so an implementation may replace the caller's list
        /// objects, not only change their contents.
        /// </summary>
        bool CheckChangedDaliRealDevices(List<IDaliRealDevice> _liChangedDaliRealDevices, int _nNumberOfNewFoundDaliRealDevices, ref List<IDaliRealDevice> _liExistingDaliRealDevices, ref List<IDaliRealDevice> _liNewDaliRealDevices);
        bool CorrectShortAddressesOfNotAssignedDaliRealDevices();

        bool AssignSelectedDevices();
        bool DeAssignSelectedDevices();

        void AssignRealDeviceToDaliGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice);
        void AssignRealDevicesToDaliGroup(IDaliGroup _daliGroup, List<IDaliRealDevice> _liRealDevices);
        void AssignRealToSingleDevice(IDaliSingleDevice _singleDevice, IDaliRealDevice _realDevice);
        void AssignRealDeviceToContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice);

        void DeAssignAllDevices();
        void DeAssignAllRealDevicesFromGroup(IDaliGroup _daliGroup);
        void DeAssignRealDevice(IDaliRealDevice _realDevice);
        void DeAssignRealDeviceFromGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice);
        void DeAssignRealFromSingleDevice(IDaliSingleDevice _singleDevice);

        /// <summary>
        /// The first two flags match the first two parameters of DoLoadDaliDevicesFromGateway.
        /// </summary>
        void DoCommissioning(IDeviceCommunication _deviceCommunication, bool _fCompatibilityMode, bool _fPartialCommissioning);

        void DoCommissionDaliDevicesInEtsProject();

        void DoCommissionDaliGroupsInEtsProject();

        bool IsCommissionDaliDevicesBusy();

        void DoCancelCommissionDaliDevices();

        /// <summary>
        /// Loading has its own cancel method and busy query, separate from those for commissioning.
        /// </summary>
        void DoLoadDaliDevicesFromGateway(bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness);

        void DoCancelLoadDaliDevicesFromGateway();

        bool IsLoadDaliDevicesFromGatewayWorkerBusy();
    }
}
