namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable input for one worker run: the database to use and the DALI system whose scenes
    /// are read.
    /// </summary>
    public class LoadDaliScenesFromEtsProjectWorkerArgs
    {
        public IDatabaseManager DatabaseManager { get; }
        public EnumDaliSystem DaliSystem { get; }

        public LoadDaliScenesFromEtsProjectWorkerArgs(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem)
        {
            DatabaseManager = _databaseManager;
            DaliSystem = _eDaliSystem;
        }
    }
}
