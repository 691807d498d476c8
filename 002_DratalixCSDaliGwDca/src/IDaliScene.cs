namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Scene
  /// </summary>
  public interface IDaliScene
  {
    #region Properties
    /// <summary>
    /// Unique ID 
    /// </summary>
    System.Guid ID { get; }

    /// <summary>
    /// Name
    /// </summary>

    string Name { get; set; }

    /// <summary>
    /// Scene-Number
    /// </summary>
    byte Number { get; set; }

    /// <summary>
    /// KNX-Scene-Number
    /// </summary>
    byte KnxSceneNumber { get; set; }

    /// <summary>
    /// Ist die Scene immer aktiv?
    /// </summary>
    bool IsActive { get; }
    #endregion
  }
}
