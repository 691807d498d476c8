using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Outcome of one sensor search: the sensors found that the project did not hold yet.
    /// </summary>
    public class LoadDaliRealSensorsFromGatewayWorkerResult
    {
        public EnumDaliSystem DaliSystem { get; }
        public List<IDaliRealSensor> NewDaliRealSensors { get; }

        public LoadDaliRealSensorsFromGatewayWorkerResult(EnumDaliSystem _eDaliSystem, List<IDaliRealSensor> _liNewDaliRealSensors)
        {
            DaliSystem = _eDaliSystem;
            NewDaliRealSensors = _liNewDaliRealSensors;
        }
    }
}
