using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Background worker that reads the scenes of one DALI system (scene function active, scene
    /// count, and name and KNX scene number of each scene) from the project database into the
    /// worker result.
    /// </summary>
    public class LoadDaliScenesFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliScenesFromEtsProjectWorker
    {
        private ILogger m_log = default;


        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        public LoadDaliScenesFromEtsProjectWorker(ILogger _log)
        {
            m_log = _log;
            RegisterEventHandlerDoWork(OnDoWork);
        }

        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandlerDoWork(OnDoWork);
            }

            base.Dispose(_fDisposing);
        }

        public void DoLoadDaliScenesFromEtsProjectAsync(LoadDaliScenesFromEtsProjectWorkerArgs _args)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        /// <summary>
        /// Runs on the worker thread and holds the database access mutex while reading. The scenes
        /// are numbered from 1 to the scene count; a failed read ends the run with the error.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            var args = e.Argument as LoadDaliScenesFromEtsProjectWorkerArgs;
            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;
            string msgPrefix = string.Format("DALI system {0}> Reading DALI scenes from database - ", (int)eDaliSystem);

            databaseManager.AccessMutex?.WaitOne();
            try
            {
                var liDaliScenes = new List<IDaliScene>();
                var parameterDaliScenes = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).DaliScenes;
                bool fIsActive = parameterDaliScenes.IsActive;
                uint nCount = parameterDaliScenes.Count;

                for (uint nNumber = 1; nNumber <= nCount && !CancellationPending; nNumber++)
                {
                    var parameter = parameterDaliScenes.GetDaliScene(nNumber);
                    liDaliScenes.Add(new DaliScene((byte)parameter.Number, parameter.Name, parameter.KnxSceneNumber, fIsActive));
                }

                m_log.Info(msgPrefix + "{0} DALI scenes found in database", liDaliScenes.Count);
                e.Result = new LoadDaliScenesFromEtsProjectWorkerResult(eDaliSystem, liDaliScenes);
            }
            finally
            {
                databaseManager.AccessMutex?.ReleaseMutex();
            }

            if (CancellationPending)
            {
                e.Cancel = true;
                m_log.Info(msgPrefix + "Cancelled");
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
    }
}
