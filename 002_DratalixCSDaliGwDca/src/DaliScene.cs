using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A scene of a DALI system: its number in the gateway, name and KNX scene number as stored in
  /// the ETS parameters.
  /// </summary>
  public class DaliScene : IDaliScene
  {
    private readonly Guid m_gID;
    private readonly bool m_fIsActive;

    public Guid ID
    {
      get { return m_gID; }
    }

    public string Name { get; set; }

    public byte Number { get; set; }

    public byte KnxSceneNumber { get; set; }

    /// <summary>
    /// Whether the scene function of the DALI system is active.
    /// </summary>
    public bool IsActive
    {
      get { return m_fIsActive; }
    }

    public DaliScene(byte _bNumber, string _sName, byte _bKnxSceneNumber, bool _fIsActive)
    {
      m_gID = Guid.NewGuid();
      Number = _bNumber;
      Name = _sName;
      KnxSceneNumber = _bKnxSceneNumber;
      m_fIsActive = _fIsActive;
    }
  }
}
