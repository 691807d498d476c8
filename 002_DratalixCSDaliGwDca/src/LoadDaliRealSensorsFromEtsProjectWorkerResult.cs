/*
 * Carries the DALI system and the sensors read for it from the worker thread to the completion
 * handler; the constructor keeps the list reference it is given, so the caller and this result
 * share the same list.
 */
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Outcome of one run: the real sensors read from the ETS project.
    /// </summary>
    public class LoadDaliRealSensorsFromEtsProjectWorkerResult
    {
        private EnumDaliSystem m_eDaliSystem;
        private List<IDaliRealSensor> m_liDaliRealSensors;


        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }

        public List<IDaliRealSensor> DaliRealSensors
        {
            get
            {
                return m_liDaliRealSensors;
            }
        }


        public LoadDaliRealSensorsFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem,
                                                             List<IDaliRealSensor> _liDaliRealSensors)
        {
            m_eDaliSystem = _eDaliSystem;
            m_liDaliRealSensors = _liDaliRealSensors;
        }
    }
}
