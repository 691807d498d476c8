using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.DbObjs;
using Dratalix.CS.DaliGwDca.Entities;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Interfaces;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Export and import of the parameter values of one gateway device. The product version decides
    /// the data version: 2 and above write and expect data version 1, lower values 0.
    /// </summary>
    public class ExportImportManager : DisposableBase, IExportImportManager
    {
        #region Property Members
        private ILogger m_log;
        private IProject m_project;
        private IDevice m_device;
        private byte m_bProductVersion;
        private IImportDataWorker m_importDataWorker;
        private bool m_fIsImportDataActive;

        public bool IsImportDataActive
        {
            get { return m_fIsImportDataActive; }
        }
        #endregion

        #region Event Members
        public event EventHandler<ImportDataActiveChangedEventArgs> ImportDataActiveChanged;
        public event EventHandler<RunWorkerCompletedEventArgs> ImportDataCompleteEvent;
        public event EventHandler<ProgressChangedEventArgs> ImportDataProgressChangedEvent;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        #region Constructors
        public ExportImportManager(ILogger _log, IProject _project, IDevice _device, byte _bProductVersion)
        {
            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_bProductVersion = _bProductVersion;
            InitImportDataWorker();
        }
        #endregion

        #region IExportImportManager members
        public string GetDefaultFileName()
        {
            return CSHelper.GetDefaultFileName(m_project, m_device);
        }

        public bool ExportData(string _sFileNameWithPath)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            bool fSuccess = false;

            m_log.Info(ExportImportConstants.sSTART_EXPORT);
            try
            {
                DataContainer data = new DataContainer(m_device, GetDataVersion());
                data.SaveToFile(_sFileNameWithPath);
                fSuccess = true;
                m_log.Info(ExportImportConstants.sEND_EXPORT);
            }
            catch (Exception ex)
            {
                m_log.Error(ExportImportConstants.sERROR_EXPORT);
                foreach (string sMsg in CSHelper.GetListOfAllMessagesOfException(ex))
                    m_log.Error(sMsg);
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            return fSuccess;
        }

        public void DoImportDataAsync(string _sFileNameWithPath)
        {
            m_log.Info(ExportImportConstants.sSTART_IMPORT);
            SetIsImportDataActive(true);
            m_importDataWorker.DoImportDataAsync(new ImportDataWorkerArgs(m_device, m_project, _sFileNameWithPath));
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Sets every parameter of the device and of its module instances to the default of its
        /// application program; Picture and None parameters hold no value and are left out. Gives a
        /// message with the number of parameters reset, with _fWithDetails followed by one line per
        /// parameter.
        /// </summary>
        public static string ResetToDefaultParameterValues(IDevice _device, bool _fWithDetails)
        {
            StringBuilder sbDetails = new StringBuilder();
            int nCount = 0;

            foreach (IParameterInstanceRef pir in _device.ParameterInstanceRefs)
            {
                if (ResetToDefaultParameterValue(pir, null, _fWithDetails, sbDetails))
                    nCount++;
            }

            foreach (IModuleInstance mi in _device.ModuleInstances)
            {
                foreach (IParameterInstanceRef pir in mi.ParameterInstanceRefs)
                {
                    if (ResetToDefaultParameterValue(pir, mi.Id, _fWithDetails, sbDetails))
                        nCount++;
                }
            }

            return string.Format("{0} parameter values reset to default", nCount) + sbDetails.ToString();
        }

        /// <summary>
        /// True when a module instance id of the project and the id of a parameter block of an
        /// export name the same module instance. The ids are compared from their module part
        /// ("_MD-…") on, since the parts before it name the project, the device or the application
        /// program the export was written with.
        /// </summary>
        public static bool Match_ModuleInstanceIDs(string _sModuleInstanceId, string _sParameterBlockId)
        {
            if (_sModuleInstanceId == null || _sParameterBlockId == null)
                return false;

            return ParameterEntrysCache.GetIdWithinApplicationProgram(_sModuleInstanceId) == ParameterEntrysCache.GetIdWithinApplicationProgram(_sParameterBlockId);
        }

        private static bool ResetToDefaultParameterValue(IParameterInstanceRef _pir, string _sModuleInstanceId, bool _fWithDetails, StringBuilder _sbDetails)
        {
            IParameter parameter = _pir.ParameterRef.Parameter;
            if (parameter.ParameterType is IParameterTypePicture || parameter.ParameterType is IParameterTypeNone)
                return false;

            object defaultValue = parameter.DefaultValue;
            // The project gets its own copy, so a later change of the value leaves the default as it is.
            byte[] baDefault = defaultValue as byte[];
            _pir.Value = (baDefault != null) ? baDefault.Clone() : defaultValue;

            if (_fWithDetails)
                _sbDetails.AppendLine().AppendFormat("Reset parameter: [Id: '{0}'; ModuleInstanceId: '{1}'; Value: '{2}']", _pir.ParameterRef.Id, _sModuleInstanceId ?? "---", defaultValue);

            return true;
        }
        #endregion

        #region Private methods
        private uint GetDataVersion()
        {
            return (m_bProductVersion >= 2) ? DataModelConstants.nDATA_VERSION_1 : DataModelConstants.nDATA_VERSION_0;
        }

        private void InitImportDataWorker()
        {
            m_importDataWorker = new ImportDataWorker(m_log, m_bProductVersion);
            m_importDataWorker.CompleteEvent += OnImportDataWorker_Complete;
            m_importDataWorker.ProgressChangedEvent += OnImportDataWorker_ProgressChanged;
            m_importDataWorker.DebugMessageEvent += OnImportDataWorker_DebugMessage;
        }

        private void SetIsImportDataActive(bool _fIsActive)
        {
            if (m_fIsImportDataActive == _fIsActive)
                return;

            m_fIsImportDataActive = _fIsActive;
            ImportDataActiveChanged?.Invoke(this, new ImportDataActiveChangedEventArgs(_fIsActive));
        }

        /// <summary>
        /// A job that was cancelled for a newer import leaves the worker busy with that one; the
        /// import stays active until the last job has ended.
        /// </summary>
        private void OnImportDataWorker_Complete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!m_importDataWorker.IsBusy)
                SetIsImportDataActive(false);

            ImportDataCompleteEvent?.Invoke(this, e);
        }

        private void OnImportDataWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ImportDataProgressChangedEvent?.Invoke(this, e);
        }

        private void OnImportDataWorker_DebugMessage(object sender, DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }
        #endregion

        #region IDisposable members
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
                return;

            if (_fDisposing && m_importDataWorker != null)
            {
                m_importDataWorker.CompleteEvent -= OnImportDataWorker_Complete;
                m_importDataWorker.ProgressChangedEvent -= OnImportDataWorker_ProgressChanged;
                m_importDataWorker.DebugMessageEvent -= OnImportDataWorker_DebugMessage;
                m_importDataWorker.Dispose();
                m_importDataWorker = null;
            }

            base.Dispose(_fDisposing);
        }
        #endregion
    }
}
