using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Loads scenes from the project on a background worker into DaliScenesCache.
  /// </summary>
  public interface IDaliSceneManager : IHasBackgroundWorker, System.IDisposable, ICanFireDebugMsgEvent
  {
    #region Properties
    IDaliScenesCache DaliScenesCache { get; }

    EnumDaliSystem DaliSystem { get; }

    EnumDaliSceneManagerState State { get; }
    #endregion


    #region Events
    event System.EventHandler<NotifyCollectionChangedEventArgs> DaliScenesChanged;

    event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliScenesCompleteEvent;
    event System.EventHandler<ProgressChangedEventArgs> LoadDaliScenesProgressChangedEvent;
    #endregion


    #region Methods
    void DoCancelLoadDaliScenesFromEtsProject();

    /// <summary>
    /// Asynchronous; results are reported through LoadDaliScenesCompleteEvent.
    /// </summary>
    void DoLoadDaliScenesFromEtsProject();

    IEnumerable<IDaliScene> GetEnumerableOfDaliScenes();

    bool HasDaliScene();
    #endregion
  }
}
