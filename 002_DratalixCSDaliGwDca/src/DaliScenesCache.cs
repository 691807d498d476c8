/*
 * Keeps the DALI scenes in memory, keyed by scene ID, and reports each change through
 * ScenesCacheChanged with collection-change arguments. The public add and remove methods take a
 * scene object and forward to private overloads keyed by its ID, which change the dictionary and
 * raise the event. A full reload runs Clear and then the bulk add, so listeners see a Reset
 * followed by one Add for the whole list. DebugMessageEvent has a raiser here but nothing in this
 * class calls it.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Dictionary keyed by scene ID, so each ID is present at most once. Every change raises
    /// ScenesCacheChanged with NotifyCollectionChangedEventArgs. Bulk loads raise one Add event for
    /// the whole list, not one per scene.
    /// </summary>
    public class DaliScenesCache : DisposableBase, IDaliScenesCache, ICanFireScenesCacheChanged, ICanFireDebugMsgEvent
    {
        #region Properties
        private ILogger m_log;

        private IDatabaseManager m_databaseManager;

        private Dictionary<Guid, IDaliScene> m_dicDaliScenesCache;
        /// <summary>
        /// Hands out the live dictionary, so changes made through it raise no ScenesCacheChanged
        /// event.
        /// </summary>
        public Dictionary<Guid, IDaliScene> DaliScenes { get { return m_dicDaliScenesCache; } }
        public IDatabaseManager DBManager { get { return m_databaseManager; } }
        #endregion Properties

        #region Events
        public event System.EventHandler<NotifyCollectionChangedEventArgs> ScenesCacheChanged;
        public event System.EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events

        #region Constructors

        public DaliScenesCache(ILogger _log, IDatabaseManager _databaseManager)
        {
            m_log = _log;
            m_databaseManager = _databaseManager;
            m_dicDaliScenesCache = new Dictionary<Guid, IDaliScene>();
        }
        #endregion Constructors

        #region Methods
        public void Clear()
        {
            m_dicDaliScenesCache.Clear();
            // Reset carries no items, so listeners must rebuild their view from the cache rather
            // than from the event.
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            FireScenesCacheChangedEvent(e);
        }

        public void AddDaliScene(IDaliScene _daliScene)
        {
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_daliScene"));
            }
            // Adding a second scene with an ID already present throws ArgumentException from
            // Dictionary.Add, and no event is raised.
            AddDaliScene(_daliScene.ID, _daliScene);
        }

        public bool RemoveDaliScene(IDaliScene _daliScene)
        {
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format(CSConstants.sFORMAT_EXCEPTION_MSG_ARGUMENT_NOT_VALID_NULL, "_daliScene"));
            }
            // Removal goes by ID, so a different object with the same ID removes the cached scene.
            return RemoveDaliScene(_daliScene.ID);
        }

        /// <summary>
        /// Null when no scene with this ID is cached.
        /// </summary>
        public IDaliScene GetDaliScene(Guid _gId)
        {
            IDaliScene daliScene = null;
            if (!m_dicDaliScenesCache.TryGetValue(_gId, out daliScene))
            {
                daliScene = null;
            }
            return daliScene;
        }

        public Dictionary<Guid, IDaliScene>.ValueCollection GetDaliScenes()
        {
            // This is a live view; enumerating it while the cache changes throws
            // InvalidOperationException.
            return m_dicDaliScenesCache.Values;
        }

        public List<IDaliScene> GetListOfDaliScenes()
        {
            // A copy, so later adds or removes do not change the returned list.
            return new List<IDaliScene>(m_dicDaliScenesCache.Values);
        }

        public bool HasDaliScene()
        {
            return m_dicDaliScenesCache.Count > 0;
        }

        public void AddDaliScenesFromListToCache(List<IDaliScene> _liDaliScenes)
        {
            // Per-item events are suppressed so listeners get one Add event carrying the whole
            // list.
            const Boolean fFireEvent = false;
            // A null list or a null item throws NullReferenceException. A duplicate ID throws
            // partway through: the scenes before it stay cached and no Add event is raised.
            foreach (IDaliScene daliScene in _liDaliScenes)
            {
                AddDaliScene(daliScene.ID, daliScene, fFireEvent);
            }
            // The caller's list object itself is passed as the changed items.
            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add,
                _liDaliScenes);
            FireScenesCacheChangedEvent(e);
        }

        public void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScene)
        {
            // Example: a cache holding 3 scenes and a list of 2 gives one Reset event, then one
            // Add event with 2 items, leaving 2 scenes cached.
            Clear();
            AddDaliScenesFromListToCache(_liDaliScene);
        }

        /// <summary>
        /// The default of true makes single adds raise one event per scene. The bulk load passes
        /// false.
        /// </summary>
        private void AddDaliScene(Guid _gId, IDaliScene _daliScene, Boolean _fFireEvent = true)
        {
            m_dicDaliScenesCache.Add(_gId, _daliScene);
            if (_fFireEvent)
            {
                NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    _daliScene);
                FireScenesCacheChangedEvent(e);
            }
        }

        /// <summary>
        /// The Remove event reports the cached object, not the caller's.
        /// </summary>
        private bool RemoveDaliScene(Guid _gId)
        {
            bool fRemovalSuccess = false;
            // The lookup comes first so that the event can report the cached instance.
            IDaliScene innerDaliScene = GetDaliScene(_gId);
            if (innerDaliScene != null)
            {
                fRemovalSuccess = m_dicDaliScenesCache.Remove(_gId);
            }
            // When nothing was removed, no event is raised and false is returned.
            if (fRemovalSuccess)
            {
                NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove,
                    innerDaliScene);
                FireScenesCacheChangedEvent(e);
            }
            return fRemovalSuccess;
        }

        protected void FireScenesCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            // With no subscribers nothing happens. Handlers run synchronously, after the
            // dictionary has already changed.
            ScenesCacheChanged?.Invoke(this, e);
        }

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }
        #endregion Methods
    }
}
