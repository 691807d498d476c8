namespace Dratalix.CS.DaliGwDca.Interfaces
{
    /// <summary>
    /// Background job that imports an exported parameter file into one device.
    /// </summary>
    public interface IImportDataWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoImportDataAsync(ImportDataWorkerArgs _args);
    }
}
