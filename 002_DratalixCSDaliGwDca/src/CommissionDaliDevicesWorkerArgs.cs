/*
 * Gathers everything one commissioning run needs into one object. DoCommissionDaliDevicesAsync
 * hands it to the background worker as its argument, and OnDoWork reads it back from
 * DoWorkEventArgs.Argument. From it, OnDoWork calls the device step and then the group step on
 * DeviceCommunication. The remaining values travel with the run unchanged.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable input for one commissioning run of a DALI system; DeviceCommunication reads it
    /// when it writes the devices and groups to the gateway.
    /// </summary>
    public class CommissionDaliDevicesWorkerArgs
    {
        public IDevice Device { get; }
        public IDatabaseManager DatabaseManager { get; }
        public EnumDaliSystem DaliSystem { get; }
        public bool CompatibilityMode { get; }
        public bool PartialCommissioning { get; }
        public IDeviceCommunication DeviceCommunication { get; }
        public IDaliAssignmentManager DaliAssignmentManager { get; }

        /// <summary>
        /// Stores each argument as given, without null checks. The only caller shown,
        /// DaliAssignmentManager, passes values its constructor has already checked, and
        /// DoCommissioning checks the communication object itself.
        /// </summary>
        public CommissionDaliDevicesWorkerArgs(IDevice _device,
                                               IDatabaseManager _databaseManager,
                                               EnumDaliSystem _eDaliSystem,
                                               bool _fCompatibilityMode,
                                               bool _fPartialCommissioning,
                                               IDeviceCommunication _deviceCommunication,
                                               IDaliAssignmentManager _daliAssignmentManager)
        {
            Device = _device;
            DatabaseManager = _databaseManager;
            DaliSystem = _eDaliSystem;
            CompatibilityMode = _fCompatibilityMode;
            PartialCommissioning = _fPartialCommissioning;
            DeviceCommunication = _deviceCommunication;
            DaliAssignmentManager = _daliAssignmentManager;
        }
    }
}
