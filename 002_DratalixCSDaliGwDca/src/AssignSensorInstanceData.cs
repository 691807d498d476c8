using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Carries the real sensor instance selected for assignment; it may be null, which is the
  /// default.
  /// </summary>
  internal class AssignSensorInstanceData
  {
    #region Member fields

    private IDaliRealSensorInstance m_realSensorInstanceToAssign;

    #endregion

    #region Properties

    public IDaliRealSensorInstance RealSensorInstanceToAssign
    {
      get
      {
        return m_realSensorInstanceToAssign;
      }
      set
      {
        m_realSensorInstanceToAssign = value;
      }
    }

    #endregion

    #region Constructor and destructor

    public AssignSensorInstanceData()
    : this(null)
    {
    }

    public AssignSensorInstanceData(IDaliRealSensorInstance _realSensorInstanceToAssign)
    {
      m_realSensorInstanceToAssign = _realSensorInstanceToAssign;
    }

    #endregion
  }
}
