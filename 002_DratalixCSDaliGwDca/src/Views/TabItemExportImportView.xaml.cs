/*
 * Lets the user save the gateway's parameters to a file and load them back, handing the work to
 * the export/import manager. Init must run before any click. It stores the manager, wires both
 * buttons and subscribes to the manager's three import events. Export runs synchronously on the
 * click and reports its boolean result in the status text. Import only starts the manager's
 * asynchronous work, after which the active, progress and complete events drive the buttons,
 * progress bar and status. Each event handler first moves itself onto the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.Events;
using Microsoft.Win32;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// The export/import tab: "Export..." writes the gateway's parameters to a file chosen in a
    /// save dialog, "Import..." reads such a file back on the manager's background worker, with its
    /// progress and outcome shown below. Both buttons are disabled while an import runs.
    /// </summary>
    public partial class TabItemExportImportView : UserControl
    {
        private ILogger m_log;
        private IExportImportManager m_exportImportManager;

        public TabItemExportImportView()
        {
            this.InitializeComponent();
        }

        public void Init(ILogger _log, IExportImportManager _exportImportManager)
        {
            // Both arguments are required, since every handler below uses the manager.
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            if (_exportImportManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_exportImportManager)));

            m_log = _log;
            m_exportImportManager = _exportImportManager;

            // The buttons do nothing until these subscriptions are made here.
            btnExport.Click += OnBtnExport_Click;
            btnImport.Click += OnBtnImport_Click;

            m_exportImportManager.ImportDataActiveChanged += OnExportImportManager_ImportDataActiveChanged;
            m_exportImportManager.ImportDataProgressChangedEvent += OnExportImportManager_ImportDataProgressChanged;
            m_exportImportManager.ImportDataCompleteEvent += OnExportImportManager_ImportDataComplete;
        }

        private static string GetFileFilter()
        {
            // Prefixes the application name to the constant filter text shared by both dialogs.
            return DaliGwDca.GetAppName() + ExportImportConstants.sFILTER_PARAMETER_EXPORT;
        }

        private void OnBtnExport_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog();
            // Proposes the manager's default name. DefaultExt is appended when the user types a
            // name without an extension.
            dialog.FileName = m_exportImportManager.GetDefaultFileName();
            dialog.DefaultExt = ExportImportConstants.sEXTENSION_PARAMETER_EXPORT;
            dialog.Filter = GetFileFilter();

            // ShowDialog returns bool?, so == true skips both a cancelled dialog (false) and null.
            if (dialog.ShowDialog() == true)
            {
                // ExportData runs on the UI thread and returns whether it succeeded. Only success
                // names the file in the status.
                if (m_exportImportManager.ExportData(dialog.FileName))
                {
                    tbStatus.Text = string.Format(Properties.Resources.sHintExportFinishedOk, dialog.FileName);
                }
                else
                {
                    tbStatus.Text = Properties.Resources.sHintExportFinishedError;
                }
            }
        }

        private void OnBtnImport_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.DefaultExt = ExportImportConstants.sEXTENSION_PARAMETER_EXPORT;
            dialog.Filter = GetFileFilter();

            if (dialog.ShowDialog() == true)
            {
                // The old status is cleared before the asynchronous import starts; the manager's
                // events fill it in.
                tbStatus.Text = string.Empty;
                m_exportImportManager.DoImportDataAsync(dialog.FileName);
            }
        }

        private void OnExportImportManager_ImportDataActiveChanged(object sender, ImportDataActiveChangedEventArgs e)
        {
            // Raised off the UI thread, the handler re-runs itself through Dispatcher.Invoke and
            // returns. Invoke blocks the caller until the UI update is done.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, ImportDataActiveChangedEventArgs>)OnExportImportManager_ImportDataActiveChanged, sender, e);
                return;
            }

            // e.IsActive true disables both buttons and shows the bar from 0. False re-enables
            // them and collapses the bar.
            btnExport.IsEnabled = !e.IsActive;
            btnImport.IsEnabled = !e.IsActive;

            pbImport.Value = 0;
            pbImport.Visibility = e.IsActive ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The negative stage markers (start, reset to defaults) carry no percentage.
        /// </summary>
        private void OnExportImportManager_ImportDataProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, ProgressChangedEventArgs>)OnExportImportManager_ImportDataProgressChanged, sender, e);
                return;
            }

            // Example: 40 sets the bar to 40 and formats 40 into the progress hint. -1 leaves both
            // bar and text as they are.
            if (e.ProgressPercentage >= 0)
            {
                pbImport.Value = e.ProgressPercentage;
                tbStatus.Text = string.Format(Properties.Resources.sHintImportProgress, e.ProgressPercentage);
            }
        }

        /// <summary>
        /// Result is read only when the import neither failed nor was cancelled, as
        /// RunWorkerCompletedEventArgs.Result throws otherwise.
        /// </summary>
        private void OnExportImportManager_ImportDataComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RunWorkerCompletedEventArgs>)OnExportImportManager_ImportDataComplete, sender, e);
                return;
            }

            // An exception from the import shows its message. A cancelled run leaves the status
            // text as it is.
            if (e.Error != null)
            {
                tbStatus.Text = string.Format(Properties.Resources.sHintImportFinishedError, e.Error.Message);
            }
            else if (!e.Cancelled)
            {
                // A missing or wrong-typed result counts as failure. In that case
                // result?.LastError is null, which string.Format renders as empty text.
                var result = e.Result as ImportDataWorkerResult;

                if (result != null && result.Success)
                    tbStatus.Text = Properties.Resources.sHintImportFinishedOk;
                else
                    tbStatus.Text = string.Format(Properties.Resources.sHintImportFinishedError, result?.LastError);
            }
        }
    }
}
