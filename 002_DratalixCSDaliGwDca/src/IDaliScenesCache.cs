using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Speicherung aller Scenen
  /// </summary>
  public interface IDaliScenesCache : System.IDisposable
    , ICanFireScenesCacheChanged
    , ICanFireDebugMsgEvent
  {
    #region Properties
    /// <summary>
    /// Keyed by scene ID, so a duplicate ID collides with the existing scene.
    /// </summary>
    Dictionary<System.Guid, IDaliScene> DaliScenes { get; }
    #endregion

    #region Functions
    void Clear();

    void AddDaliScene(IDaliScene _daliScene);

    bool RemoveDaliScene(IDaliScene _daliScene);


    IDaliScene GetDaliScene(System.Guid _gId);

    /// <summary>
    /// A live view of the dictionary; do not change the cache while enumerating it.
    /// </summary>
    Dictionary<System.Guid, IDaliScene>.ValueCollection GetDaliScenes();

    List<IDaliScene> GetListOfDaliScenes();

    bool HasDaliScene();

    /// <summary>
    /// Adds to the current contents, unlike the Fill method.
    /// </summary>
    void AddDaliScenesFromListToCache(List<IDaliScene> _liDaliScenes);

    void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScene);
    #endregion

  }
}
