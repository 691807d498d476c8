using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that searches the gateway for the DALI devices (ECGs) of one DALI system and
    /// adds the new ones to the real device manager.
    /// </summary>
    public interface ILoadDaliRealDevicesFromGatewayWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliRealDevicesFromGateway(IDevice _device,
                                              IDatabaseManager _databaseManager,
                                              IDeviceCommunication _deviceCommunication,
                                              EnumDaliSystem _eDaliSystem,
                                              IDaliAssignmentManager _daliAssignmentManager,
                                              IDaliRealDeviceManager _daliRealDeviceManager,
                                              bool _fCompatibilityMode,
                                              bool _fPartialCommissioning,
                                              bool _fAdaptionBrightness);
    }
}
