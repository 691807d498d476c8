namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// An object that runs background jobs and lets its owner ask for and cancel them.
   /// </summary>
   public interface IHasBackgroundWorker {
      bool IsWorkerBusy {
         get;
      }

      void DoCancelWorker();
      void DoCancelWorkerIfIsBusy();
   }
}
