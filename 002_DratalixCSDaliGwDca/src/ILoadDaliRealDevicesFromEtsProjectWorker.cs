namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that reads the real devices (ECGs) of one DALI system from the ETS project.
    /// </summary>
    public interface ILoadDaliRealDevicesFromEtsProjectWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliRealDevicesFromEtsProjectAsync(LoadDaliRealDevicesFromEtsProjectWorkerArgs _args);
    }
}
