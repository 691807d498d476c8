using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable outcome of one run. Success holds the worker's fSuccess flag, and DaliSensorChannels
    /// is the worker's own list instance, not a copy.
    /// </summary>
    public class LoadDaliSensorChannelsFromEtsProjectWorkerResult
    {
        // Member
        private EnumDaliSystem m_eDaliSystem;
        private bool m_fSuccess;
        private List<IDaliSensorChannel> m_liDaliSensorChannels;
        private string m_sLastError;


        // Properties
        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }


        public bool Success
        {
            get
            {
                return m_fSuccess;
            }
        }

        public List<IDaliSensorChannel> DaliSensorChannels
        {
            get
            {
                return m_liDaliSensorChannels;
            }
        }

        public string LastError
        {
            get
            {
                return m_sLastError;
            }
        }


        // Construction & Destruction
        public LoadDaliSensorChannelsFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem,
                                                                bool _fSuccess,
                                                                List<IDaliSensorChannel> _liDaliSensorChannels,
                                                                string _sLastError)
        {
            m_eDaliSystem = _eDaliSystem;
            m_fSuccess = _fSuccess;
            m_liDaliSensorChannels = _liDaliSensorChannels;
            m_sLastError = _sLastError;
        }
    }
}
