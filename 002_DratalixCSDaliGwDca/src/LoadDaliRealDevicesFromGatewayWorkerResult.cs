using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Outcome of one ECG search: the devices found that the project did not hold yet.
    /// </summary>
    public class LoadDaliRealDevicesFromGatewayWorkerResult
    {
        public EnumDaliSystem DaliSystem { get; }
        public List<IDaliRealDevice> NewDaliRealDevices { get; }

        public LoadDaliRealDevicesFromGatewayWorkerResult(EnumDaliSystem _eDaliSystem, List<IDaliRealDevice> _liNewDaliRealDevices)
        {
            DaliSystem = _eDaliSystem;
            NewDaliRealDevices = _liNewDaliRealDevices;
        }
    }
}
