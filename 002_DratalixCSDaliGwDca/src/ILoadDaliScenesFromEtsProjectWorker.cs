namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that reads the scenes of one DALI system from the ETS project.
    /// </summary>
    public interface ILoadDaliScenesFromEtsProjectWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliScenesFromEtsProjectAsync(LoadDaliScenesFromEtsProjectWorkerArgs _args);
    }
}
