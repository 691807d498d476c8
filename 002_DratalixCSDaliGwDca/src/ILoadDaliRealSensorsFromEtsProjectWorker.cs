namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that reads the real sensors of one DALI system from the ETS project.
    /// </summary>
    public interface ILoadDaliRealSensorsFromEtsProjectWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliRealSensorsFromEtsProjectAsync(LoadDaliRealSensorsFromEtsProjectWorkerArgs _args);
    }
}
