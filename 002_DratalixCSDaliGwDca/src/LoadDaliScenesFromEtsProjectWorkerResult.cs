using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Outcome of one run: the scenes read for the DALI system, in scene number order.
    /// </summary>
    public class LoadDaliScenesFromEtsProjectWorkerResult
    {
        public EnumDaliSystem DaliSystem { get; }
        public List<IDaliScene> DaliScenes { get; }

        public LoadDaliScenesFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem, List<IDaliScene> _liDaliScenes)
        {
            DaliSystem = _eDaliSystem;
            DaliScenes = _liDaliScenes;
        }
    }
}
