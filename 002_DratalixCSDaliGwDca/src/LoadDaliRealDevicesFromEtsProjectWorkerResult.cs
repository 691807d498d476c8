/*
 * Carries the outcome of one run from OnDoWork to the completion handler: the DALI system the run
 * was for and the devices read from the project. Both values are set once in the constructor and
 * are exposed only through getters.
 */
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Outcome of one run: the real devices (ECGs) read from the ETS project.
    /// </summary>
    public class LoadDaliRealDevicesFromEtsProjectWorkerResult
    {
        private EnumDaliSystem m_eDaliSystem;
        /// <summary>
        /// Holds the same list object that OnDoWork built, so changes through any holder are seen
        /// by all of them.
        /// </summary>
        private List<IDaliRealDevice> m_liDaliRealDevices;


        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }

        public List<IDaliRealDevice> DaliRealDevices
        {
            get
            {
                return m_liDaliRealDevices;
            }
        }


        public LoadDaliRealDevicesFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem,
                                                             List<IDaliRealDevice> _liDaliRealDevices)
        {
            m_eDaliSystem = _eDaliSystem;
            m_liDaliRealDevices = _liDaliRealDevices;
        }
    }
}
