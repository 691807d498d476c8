using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that searches the gateway for the DALI-2 sensors of one DALI system and adds
    /// the new ones to the real sensor manager.
    /// </summary>
    public interface ILoadDaliRealSensorsFromGatewayWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliRealSensorsFromGateway(IDevice _device,
                                              IDatabaseManager _databaseManager,
                                              IDeviceCommunication _deviceCommunication,
                                              EnumDaliSystem _eDaliSystem,
                                              IDaliSensorAssignmentManager _daliSensorAssignmentManager,
                                              IDaliRealSensorManager _daliRealSensorManager,
                                              bool _fPartialCommissioning);
    }
}
