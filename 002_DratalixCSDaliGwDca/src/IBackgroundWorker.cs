using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Cancellable background job; the combined methods let callers restart a job without first
   /// checking IsBusy themselves.
   /// </summary>
   public interface IBackgroundWorker : IDisposable {
      event EventHandler<RunWorkerCompletedEventArgs> CompleteEvent;
      event EventHandler<ProgressChangedEventArgs> ProgressChangedEvent;

      bool CancellationPending {
         get;
      }

      bool IsBusy {
         get;
      }

      void DoCancel();
      /// <summary>
      /// Cancels any running job, then starts a new one with the argument.
      /// </summary>
      void DoCancelAndRunWorkerAsync( object _oArgument );
      void DoCancelIfIsBusy();
      void ReportProgress( int _nPercentProgress, object _oUserState = null );
      void RunWorkerAsync( object _oArgument );
      /// <summary>
      /// Starts directly when idle, otherwise cancels and restarts.
      /// </summary>
      void RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy( object _oArgument );
   }
}
