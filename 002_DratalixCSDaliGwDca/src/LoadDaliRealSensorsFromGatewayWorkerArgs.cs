/*
 * Holds the inputs of one gateway sensor search in get-only properties set once in the
 * constructor, so a run with other values needs a new instance.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable input for one sensor search on the gateway.
    /// </summary>
    public class LoadDaliRealSensorsFromGatewayWorkerArgs
    {
        public IDevice Device { get; }
        public IDatabaseManager DatabaseManager { get; }
        public IDeviceCommunication DeviceCommunication { get; }
        public EnumDaliSystem DaliSystem { get; }
        public IDaliSensorAssignmentManager DaliSensorAssignmentManager { get; }
        public IDaliRealSensorManager DaliRealSensorManager { get; }
        /// <summary>
        /// When true, the worker skips removing the project sensors that the search did not find.
        /// </summary>
        public bool PartialCommissioning { get; }

        /// <summary>
        /// Arguments are stored without null checks; the worker dereferences the communication and
        /// the real sensor manager, so those must not be null.
        /// </summary>
        public LoadDaliRealSensorsFromGatewayWorkerArgs(IDevice _device,
                                                        IDatabaseManager _databaseManager,
                                                        IDeviceCommunication _deviceCommunication,
                                                        EnumDaliSystem _eDaliSystem,
                                                        IDaliSensorAssignmentManager _daliSensorAssignmentManager,
                                                        IDaliRealSensorManager _daliRealSensorManager,
                                                        bool _fPartialCommissioning)
        {
            Device = _device;
            DatabaseManager = _databaseManager;
            DeviceCommunication = _deviceCommunication;
            DaliSystem = _eDaliSystem;
            DaliSensorAssignmentManager = _daliSensorAssignmentManager;
            DaliRealSensorManager = _daliRealSensorManager;
            PartialCommissioning = _fPartialCommissioning;
        }
    }
}
