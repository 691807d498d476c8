/*
 * Bundles the inputs of one background search for ECGs on a gateway into get-only properties that
 * are set once in the constructor, so the worker thread reads a fixed set of collaborators and
 * flags for the whole run.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable input for one ECG search on the gateway.
    /// </summary>
    public class LoadDaliRealDevicesFromGatewayWorkerArgs
    {
        public IDevice Device { get; }
        public IDatabaseManager DatabaseManager { get; }
        public IDeviceCommunication DeviceCommunication { get; }
        public EnumDaliSystem DaliSystem { get; }
        public IDaliAssignmentManager DaliAssignmentManager { get; }
        public IDaliRealDeviceManager DaliRealDeviceManager { get; }
        public bool CompatibilityMode { get; }
        public bool PartialCommissioning { get; }
        public bool AdaptionBrightness { get; }

        /// <summary>
        /// Every argument is stored as given, with no null check; the managers and the
        /// communication are shared objects, so only the references are fixed here, not the state
        /// behind them.
        /// </summary>
        public LoadDaliRealDevicesFromGatewayWorkerArgs(IDevice _device,
                                                        IDatabaseManager _databaseManager,
                                                        IDeviceCommunication _deviceCommunication,
                                                        EnumDaliSystem _eDaliSystem,
                                                        IDaliAssignmentManager _daliAssignmentManager,
                                                        IDaliRealDeviceManager _daliRealDeviceManager,
                                                        bool _fCompatibilityMode,
                                                        bool _fPartialCommissioning,
                                                        bool _fAdaptionBrightness)
        {
            Device = _device;
            DatabaseManager = _databaseManager;
            DeviceCommunication = _deviceCommunication;
            DaliSystem = _eDaliSystem;
            DaliAssignmentManager = _daliAssignmentManager;
            DaliRealDeviceManager = _daliRealDeviceManager;
            // The three flags are copied by value, so a later change by the caller does not reach
            // a search that has already been started with these args.
            CompatibilityMode = _fCompatibilityMode;
            PartialCommissioning = _fPartialCommissioning;
            AdaptionBrightness = _fAdaptionBrightness;
        }
    }
}
