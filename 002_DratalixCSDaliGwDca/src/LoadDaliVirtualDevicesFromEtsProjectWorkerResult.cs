/*
 * Carries the outcome of one loading run back to its caller. The constructor takes the DALI
 * system, a success flag, the group and single-device lists and an error text. Read-only
 * properties hand each value back exactly as it was passed in.
 */
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable outcome of one run: the groups (with their containers) and the single devices read
    /// from the project. The lists are the worker's own list instances, not copies.
    /// </summary>
    public class LoadDaliVirtualDevicesFromEtsProjectWorkerResult
    {
        // Member
        private EnumDaliSystem m_eDaliSystem;
        /// <summary>
        /// Nothing in this class checks that Success and LastError agree; whoever builds the result
        /// sets both.
        /// </summary>
        private bool m_fSuccess;
        private List<IDaliGroup> m_liDaliGroups;
        private List<IDaliSingleDevice> m_liDaliSingleDevices;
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

        /// <summary>
        /// Returns the stored list itself, so any change a caller makes to it is seen by every
        /// other holder of that instance.
        /// </summary>
        public List<IDaliGroup> DaliGroups
        {
            get
            {
                return m_liDaliGroups;
            }
        }

        public List<IDaliSingleDevice> DaliSingleDevices
        {
            get
            {
                return m_liDaliSingleDevices;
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
        public LoadDaliVirtualDevicesFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem,
                                                                bool _fSuccess,
                                                                List<IDaliGroup> _liDaliGroups,
                                                                List<IDaliSingleDevice> _liDaliSingleDevices,
                                                                string _sLastError)
        {
            // No argument is checked: a null list or error text is kept and returned as null by
            // the matching property.
            m_eDaliSystem = _eDaliSystem;
            m_fSuccess = _fSuccess;
            m_liDaliGroups = _liDaliGroups;
            m_liDaliSingleDevices = _liDaliSingleDevices;
            m_sLastError = _sLastError;
        }
    }
}
