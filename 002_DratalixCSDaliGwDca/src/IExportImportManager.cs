using System;
using System.ComponentModel;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Exports the parameter values of the gateway device to a file and imports such a file back
    /// into them on a background worker; dispose it to release that worker.
    /// </summary>
    public interface IExportImportManager : IDisposable, ICanFireDebugMsgEvent
    {
        // Events
        /// <summary>
        /// True when an import starts, false when it has ended.
        /// </summary>
        event EventHandler<ImportDataActiveChangedEventArgs> ImportDataActiveChanged;
        /// <summary>
        /// The import has ended; Result is an ImportDataWorkerResult.
        /// </summary>
        event EventHandler<RunWorkerCompletedEventArgs> ImportDataCompleteEvent;
        /// <summary>
        /// Percent progress of the import. ExportImportConstants.nPROGRESS_STAGE_START_IMPORT (-1)
        /// marks the start, nPROGRESS_STAGE_SET_PARAMETER_VALUES_TO_DEFAULT (-2) the reset of an
        /// import from the previous data version; while module parameters are written UserState
        /// is an ImportDataWorkerProgress.
        /// </summary>
        event EventHandler<ProgressChangedEventArgs> ImportDataProgressChangedEvent;

        // Properties
        bool IsImportDataActive { get; }

        // Methods
        /// <summary>
        /// File name without extension built from project, individual address and device name.
        /// </summary>
        string GetDefaultFileName();
        /// <summary>
        /// Writes the parameter values of the device to the file (ExportImportConstants
        /// .sEXTENSION_PARAMETER_EXPORT); false when the file could not be written.
        /// </summary>
        bool ExportData(string _sFileNameWithPath);
        /// <summary>
        /// Starts the import of the file into the device; ImportDataCompleteEvent tells the end.
        /// </summary>
        void DoImportDataAsync(string _sFileNameWithPath);
    }
}
