using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Carries the real devices dragged onto a virtual device for assignment; the list is empty by
  /// default.
  /// </summary>
  internal class AssignData
  {
    #region Member fields

    private List<IDaliRealDevice> m_liRealDevicesToAssign;

    #endregion

    #region Properties

    public List<IDaliRealDevice> RealDevicesToAssign
    {
      get
      {
        return m_liRealDevicesToAssign;
      }
      set
      {
        m_liRealDevicesToAssign = value ?? new List<IDaliRealDevice>();
      }
    }

    public int CountDevices
    {
      get
      {
        return m_liRealDevicesToAssign.Count;
      }
    }

    #endregion

    #region Constructor and destructor

    public AssignData()
    : this(null)
    {
    }

    public AssignData(List<IDaliRealDevice> _liRealDevicesToAssign)
    {
      m_liRealDevicesToAssign = _liRealDevicesToAssign ?? new List<IDaliRealDevice>();
    }

    #endregion
  }
}
