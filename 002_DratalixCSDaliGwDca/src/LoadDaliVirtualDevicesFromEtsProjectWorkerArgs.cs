/*
 * Carries the input of one run of the job that reads the virtual devices of a DALI system from the
 * ETS project: the database manager to read through and the DALI system whose devices are read.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class LoadDaliVirtualDevicesFromEtsProjectWorkerArgs
    {
        // Parameter
        private IDatabaseManager m_databaseManager;
        private EnumDaliSystem m_eDaliSystem;


        // Properties
        public IDatabaseManager DatabaseManager
        {
            get
            {
                return m_databaseManager;
            }
        }


        public EnumDaliSystem DaliSystem
        {
            get
            {
                return m_eDaliSystem;
            }
        }



        // Construction & Destruction
        public LoadDaliVirtualDevicesFromEtsProjectWorkerArgs(IDatabaseManager _databaseManager,
                                                              EnumDaliSystem _eDaliSystem)
        {
            // Parameter
            m_databaseManager = _databaseManager;
            // Both values are stored as passed and are only read after construction.
            m_eDaliSystem = _eDaliSystem;
        }
    }
}
