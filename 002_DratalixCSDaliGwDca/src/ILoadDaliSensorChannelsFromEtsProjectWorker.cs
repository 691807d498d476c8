namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background job that reads the sensor channels of one DALI system from the ETS project.
    /// </summary>
    public interface ILoadDaliSensorChannelsFromEtsProjectWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliSensorChannelsFromEtsProjectAsync(LoadDaliSensorChannelsFromEtsProjectWorkerArgs _args);
    }
}
