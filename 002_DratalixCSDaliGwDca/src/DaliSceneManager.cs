using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using Dratalix.CS.Base.Pattern;

using Dratalix.Knx.Ets.Sdk.Project;

using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Keeps the scenes of one DALI system in a cache, loads them from the project on a background
    /// worker and forwards cache changes, load progress, completion and debug messages to its own
    /// subscribers.
    /// </summary>
    public class DaliSceneManager : DisposableBase, IDaliSceneManager
    {
        protected ILogger m_log                                     = null;

        protected readonly IProject m_project                       = null;
        protected IDevice m_device                                  = null;
        protected EnumDaliSystem m_eDaliSystem;
        protected IDatabaseManager m_databaseManager                = null;

        /// <summary>
        /// Only Unknown, Loading and Loaded are set here; Loaded is reached only after a load that
        /// completed without error or cancellation has filled the cache.
        /// </summary>
        protected EnumDaliSceneManagerState m_eDaliSceneManagerState;

        protected IDaliScenesCache m_daliScenesCache = null;

        private ILoadDaliScenesFromEtsProjectWorker m_loadDaliScenesFromEtsProjectWorker = null;

        public IDaliScenesCache DaliScenesCache
        { get { return m_daliScenesCache;  } }

        public EnumDaliSystem DaliSystem
        { get { return m_eDaliSystem; } }

        public bool IsWorkerBusy
        {  get { return GetIsWorkerBusy(); } }

        public EnumDaliSceneManagerState State
        { get { return m_eDaliSceneManagerState; } }


        //##########################################
        //  Events
        public event EventHandler<NotifyCollectionChangedEventArgs> DaliScenesChanged;

        public event EventHandler<RunWorkerCompletedEventArgs> LoadDaliScenesCompleteEvent;
        public event EventHandler<ProgressChangedEventArgs>    LoadDaliScenesProgressChangedEvent;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        //##########################################
        //  Constructors

        public DaliSceneManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager)
            : base()
        {
            // All four dependencies are checked before any field is set, so a failing argument
            // leaves no half-built cache or worker behind.
            if (_log == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log")); }
            if (_project == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project")); }
            if (_device == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_device")); }
            if (_databaseManager == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager")); }

            m_log       = _log;
            m_project   = _project;
            m_device    = _device;
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;

            // The cache must exist before the worker is created, because the worker's completion
            // handler fills this cache.
            InitDaliScenesCache(_log);

            InitLoadDaliScenesFromEtsProjectWorker();
        }

        protected override void Dispose(bool _fDisposing)
        {
            // A second Dispose call returns here, so the cache and database manager are never
            // disposed twice.
            if (Disposed) { return; }

            if (_fDisposing)
            {
                //  Do dispose managed objects only here !

                DisposeWorker();

                if (m_daliScenesCache != null)
                {
                    // Handlers are detached before disposal so the cache holds no reference back
                    // to this manager.
                    UnregisterEventHandlerOfDaliScenesCache(m_daliScenesCache);
                    m_daliScenesCache.Dispose();
                    m_daliScenesCache = null;
                }

                // The database manager passed in is disposed here, so this manager owns it and
                // callers must not use it after Dispose.
                if (m_databaseManager != null)
                {
                    m_databaseManager.Dispose();
                    m_databaseManager = null;
                }
            }
            base.Dispose(_fDisposing);
        }

        private void DisposeWorker()
        {
            if (m_loadDaliScenesFromEtsProjectWorker != null)
            {
                UnregisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(m_loadDaliScenesFromEtsProjectWorker);
                m_loadDaliScenesFromEtsProjectWorker.Dispose();
                m_loadDaliScenesFromEtsProjectWorker = null;
            }
        }

        public void InitDaliScenesCache(ILogger _log)
        {
            // Calling again does nothing while a cache exists, so a second call never replaces the
            // cache or adds more handlers.
            if (m_daliScenesCache != null)
            { return; }
            m_daliScenesCache = new DaliScenesCache(_log, m_databaseManager);
            RegisterEventHandlerOfDaliScenesCache(m_daliScenesCache);
        }

        private void InitLoadDaliScenesFromEtsProjectWorker()
        {
            if (m_loadDaliScenesFromEtsProjectWorker != null)
            { return; }
            m_loadDaliScenesFromEtsProjectWorker = new LoadDaliScenesFromEtsProjectWorker(m_log);
            RegisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(m_loadDaliScenesFromEtsProjectWorker);
        }

        private void RegisterEventHandlerOfDaliScenesCache(IDaliScenesCache _daliScenesCache)
        {
            // Removing first makes registration idempotent; subscribing twice would raise every
            // change event twice to subscribers.
            UnregisterEventHandlerOfDaliScenesCache(_daliScenesCache);
            _daliScenesCache.ScenesCacheChanged += OnDaliScenesCache_ScenesCacheChanged;
            _daliScenesCache.DebugMessageEvent  += this.OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfDaliScenesCache(IDaliScenesCache _daliScenesCache)
        {
            _daliScenesCache.ScenesCacheChanged -= OnDaliScenesCache_ScenesCacheChanged;
            _daliScenesCache.DebugMessageEvent -= this.OnDebugMessageEvent;
        }

        private void RegisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(ILoadDaliScenesFromEtsProjectWorker _loadDaliScenesFromEtsProjectWorker)
        {
            if (_loadDaliScenesFromEtsProjectWorker == null) { return; }

            // Removing first keeps each handler attached once even if registration is repeated on
            // the same worker.
            UnregisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(_loadDaliScenesFromEtsProjectWorker);
            _loadDaliScenesFromEtsProjectWorker.CompleteEvent         += this.OnLoadDaliScenesFromEtsProjectCompleteEvent;
            _loadDaliScenesFromEtsProjectWorker.ProgressChangedEvent  += this.OnLoadDaliScenesFromEtsProjectProgressChangedEvent;
            _loadDaliScenesFromEtsProjectWorker.DebugMessageEvent     += this.OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(ILoadDaliScenesFromEtsProjectWorker _loadDaliScenesFromEtsProjectWorker)
        {
            if (_loadDaliScenesFromEtsProjectWorker == null) { return; }

            _loadDaliScenesFromEtsProjectWorker.CompleteEvent        -= this.OnLoadDaliScenesFromEtsProjectCompleteEvent;
            _loadDaliScenesFromEtsProjectWorker.ProgressChangedEvent -= this.OnLoadDaliScenesFromEtsProjectProgressChangedEvent;
            _loadDaliScenesFromEtsProjectWorker.DebugMessageEvent    -= this.OnDebugMessageEvent;
        }

        public void DoCancelLoadDaliScenesFromEtsProject()
        {
            m_loadDaliScenesFromEtsProjectWorker?.DoCancel();
        }

        public void DoCancelWorker()
        {
            DoCancelLoadDaliScenesFromEtsProject();
        }

        public void DoCancelWorkerIfIsBusy()
        {
            // Cancels only while a load is running; DoCancelWorker cancels unconditionally.
            if (IsLoadDaliScenesFromEtsProjectWorkerBusy())
            { DoCancelLoadDaliScenesFromEtsProject(); }
        }

        public bool GetIsWorkerBusy()
        { return (IsLoadDaliScenesFromEtsProjectWorkerBusy()); }

        /// <summary>
        /// Throws once Dispose has cleared the worker, since the field is then null.
        /// </summary>
        public bool IsLoadDaliScenesFromEtsProjectWorkerBusy()
        { return (m_loadDaliScenesFromEtsProjectWorker.IsBusy); }

        protected void FireLoadDaliScenesCompleteEvent(RunWorkerCompletedEventArgs e)
        { LoadDaliScenesCompleteEvent?.Invoke(this, e); }

        protected void FireLoadDaliScenesProgressChangedEvent(ProgressChangedEventArgs e)
        { LoadDaliScenesProgressChangedEvent?.Invoke(this, e); }

        protected void FireDaliScenesChangedEvent(NotifyCollectionChangedEventArgs e)
        { DaliScenesChanged?.Invoke(this, e); }

        /// <summary>
        /// Unlike GetDaliScene, this throws after Dispose because the cache is not checked for
        /// null.
        /// </summary>
        public List<IDaliScene> GetListOfDaliScenes()
        { return (m_daliScenesCache.GetListOfDaliScenes()); }

        public IDaliScene GetDaliScene(Guid _gId)
        {
            if (m_daliScenesCache == null) { return (null); }

            return (m_daliScenesCache.GetDaliScene(_gId));
        }

        public Dictionary<Guid, IDaliScene>.ValueCollection GetDaliScenes()
        {
            // After Dispose an empty collection is returned instead of null, so callers can
            // enumerate without a null check.
            if (m_daliScenesCache == null) { return (new Dictionary<Guid, IDaliScene>().Values); }

            return (m_daliScenesCache.GetDaliScenes());
        }

        /// <summary>
        /// Ids with no matching scene are skipped, so the result can be shorter than the input; the
        /// input list itself must not be null.
        /// </summary>
        public List<IDaliScene> GetDaliScenesFromIds(List<Guid> _liSceneIds)
        {
            List<IDaliScene> liScenes = new List<IDaliScene>();

            foreach (Guid gId in _liSceneIds)
            {
                IDaliScene daliScene = GetDaliScene(gId);
                if(daliScene != null)
                {  liScenes.Add(daliScene); }
            }
            return (liScenes);
        }

        public IEnumerable<IDaliScene> GetEnumerableOfDaliScenes()
        { return (this.GetDaliScenes()); }

        public void DoLoadDaliScenesFromEtsProject()
        {
            // The state is reset before the asynchronous start so readers never see Loaded from an
            // earlier run while the new load is pending.
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Unknown;
            DoLoadDaliScenesFromEtsProject(m_eDaliSystem);
        }

        private void DoLoadDaliScenesFromEtsProject(EnumDaliSystem _eDaliSystem)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            LoadDaliScenesFromEtsProjectWorkerArgs args = new LoadDaliScenesFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);

            // Returns at once; the result arrives later through
            // OnLoadDaliScenesFromEtsProjectCompleteEvent.
            m_loadDaliScenesFromEtsProjectWorker.DoLoadDaliScenesFromEtsProjectAsync(args);

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        public bool HasDaliScene()
        {
            return m_daliScenesCache.HasDaliScene();
        }

        /// <summary>
        /// Error and cancellation both leave the state Unknown and the cache unchanged.
        /// </summary>
        private void OnLoadDaliScenesFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)                //  Unexpected error !
            { m_eDaliSceneManagerState = EnumDaliSceneManagerState.Unknown; }
            else if (e.Cancelled == true)       //  Load job was cancelled !
            { m_eDaliSceneManagerState = EnumDaliSceneManagerState.Unknown; }
            else
            {
                // The result is dereferenced without a check, so a successful run must supply a
                // LoadDaliScenesFromEtsProjectWorkerResult.
                LoadDaliScenesFromEtsProjectWorkerResult result = e.Result as LoadDaliScenesFromEtsProjectWorkerResult;

                string sInfoMsg = string.Format("DALI scenes loaded [{0}]:", result.DaliScenes.Count);
                LogInfoMsg(sInfoMsg);

                if (m_log.IsDebugEnabled)
                {
                    foreach (IDaliScene daliScene in result.DaliScenes)
                    { LogDebugMsg("  No.: {0,2}, Name: {1}, KNX-SN: 0x{2:X2}", daliScene.Number, daliScene.Name, daliScene.KnxSceneNumber); }

                    ShowDebugMsgNewLine();
                }

                FillDaliScenesCacheWithDaliScenesFromList(result.DaliScenes);
            }

            // Subscribers are notified only after a successful fill; on error or cancellation
            // LoadDaliScenesCompleteEvent is not raised.
            if (m_eDaliSceneManagerState == EnumDaliSceneManagerState.Loaded)
            { FireLoadDaliScenesCompleteEvent(e); }
        }

        private void OnLoadDaliScenesFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            // The first progress report moves the state from Unknown to Loading.
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Loading;
            FireLoadDaliScenesProgressChangedEvent(e);
        }

        private void OnDaliScenesCache_ScenesCacheChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FireDaliScenesChangedEvent(e);
        }

        private void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScenes)
        {
            // The state is Loading while the cache is being filled, so handlers of the cache
            // change event triggered by the fill see Loading, not Loaded.
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Loading;
            m_daliScenesCache.FillDaliScenesCacheWithDaliScenesFromList(_liDaliScenes);
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Loaded;
        }

        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        { return (string.Format("DALI system {0}> ", (int)(_eDaliSystem))); }

        /// <summary>
        /// The prefix is added to the format string, not the formatted text, so a brace in the
        /// prefix would break formatting.
        /// </summary>
        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        { return (GetDaliSystemPrefix(DaliSystem) + _sFormat); }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        { DebugMessageEvent?.Invoke(this, e); }

        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        { FireDebugMessageEvent(e); }

        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            string sMsg = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Debug(sMsg, _obj);
            ShowDebugMsg(sMsg, _obj);
        }

        protected void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            string sMsg = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Error(sMsg, _obj);
            ShowDebugMsg(sMsg, _obj);
        }

        protected void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            string sMsg = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Info(sMsg, _obj);
            ShowDebugMsg(sMsg, _obj);
        }

        /// <summary>
        /// Has no body; the Log*Msg methods write to the logger only.
        /// </summary>
        protected void ShowDebugMsg(string _sFormat, params object[] _obj)
        { }

        protected void ShowDebugMsgNewLine() { ShowDebugMsg(string.Empty); }
    }
}
