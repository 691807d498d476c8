namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that reads the virtual devices (groups with their containers, single devices)
    /// of one DALI system from the ETS project.
    /// </summary>
    public interface ILoadDaliVirtualDevicesFromEtsProjectWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliVirtualDevicesFromEtsProjectAsync(LoadDaliVirtualDevicesFromEtsProjectWorkerArgs _args);
    }
}
