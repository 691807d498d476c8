using System;
using System.ComponentModel;
using Dratalix.CS.Base.Pattern;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// IBackgroundWorker on a System.ComponentModel.BackgroundWorker that reports progress and
   /// supports cancellation. A derived worker attaches its DoWork handler, which receives the
   /// BackgroundWorker as sender. A start while a job runs cancels that job and starts the new one
   /// with the latest argument as soon as the running one has ended.
   /// </summary>
   public abstract class BackgroundWorkerBase : DisposableBase, IBackgroundWorker {
      private BackgroundWorker m_worker;

      private bool m_fRestartPending;
      private object m_oRestartArgument;

      public event EventHandler<RunWorkerCompletedEventArgs> CompleteEvent;
      public event EventHandler<ProgressChangedEventArgs> ProgressChangedEvent;

      public bool CancellationPending {
         get { return m_worker.CancellationPending; }
      }

      public bool IsBusy {
         get { return m_worker.IsBusy || m_fRestartPending; }
      }

      protected BackgroundWorkerBase() {
         m_worker = new BackgroundWorker();
         m_worker.WorkerReportsProgress = true;
         m_worker.WorkerSupportsCancellation = true;
         m_worker.ProgressChanged += OnWorker_ProgressChanged;
         m_worker.RunWorkerCompleted += OnWorker_RunWorkerCompleted;
      }

      protected void RegisterEventHandlerDoWork( DoWorkEventHandler _handler ) {
         m_worker.DoWork += _handler;
      }

      protected void UnregisterEventHandlerDoWork( DoWorkEventHandler _handler ) {
         m_worker.DoWork -= _handler;
      }

      /// <summary>
      /// Also drops a start that waits for the running job to end.
      /// </summary>
      public void DoCancel() {
         m_fRestartPending = false;
         m_oRestartArgument = null;

         if ( m_worker.IsBusy ) {
            m_worker.CancelAsync();
         }
      }

      public void DoCancelIfIsBusy() {
         if ( IsBusy ) {
            DoCancel();
         }
      }

      public void DoCancelAndRunWorkerAsync( object _oArgument ) {
         if ( m_worker.IsBusy ) {
            m_worker.CancelAsync();
            m_fRestartPending = true;
            m_oRestartArgument = _oArgument;
         }
         else {
            RunWorkerAsync( _oArgument );
         }
      }

      public void ReportProgress( int _nPercentProgress, object _oUserState = null ) {
         m_worker.ReportProgress( _nPercentProgress, _oUserState );
      }

      public void RunWorkerAsync( object _oArgument ) {
         m_worker.RunWorkerAsync( _oArgument );
      }

      public void RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy( object _oArgument ) {
         if ( IsBusy ) {
            DoCancelAndRunWorkerAsync( _oArgument );
         }
         else {
            RunWorkerAsync( _oArgument );
         }
      }

      private void OnWorker_ProgressChanged( object sender, ProgressChangedEventArgs e ) {
         ProgressChangedEvent?.Invoke( this, e );
      }

      /// <summary>
      /// A waiting start begins before the listeners hear of the ended job, so they already see
      /// the worker busy again.
      /// </summary>
      private void OnWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e ) {
         if ( m_fRestartPending && !Disposed ) {
            object oArgument = m_oRestartArgument;
            m_fRestartPending = false;
            m_oRestartArgument = null;
            m_worker.RunWorkerAsync( oArgument );
         }

         CompleteEvent?.Invoke( this, e );
      }

      protected override void Dispose( bool _fDisposing ) {
         if ( Disposed ) {
            return;
         }

         if ( _fDisposing ) {
            DoCancel();
            m_worker.ProgressChanged -= OnWorker_ProgressChanged;
            m_worker.RunWorkerCompleted -= OnWorker_RunWorkerCompleted;
            m_worker.Dispose();
         }

         base.Dispose( _fDisposing );
      }
   }
}
