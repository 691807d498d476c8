using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Sensor channel holding up to two instance containers, numbered 1 and 2. Its state is not
  /// assigned, partially assigned or assigned, depending on how many of its containers are filled.
  /// </summary>
  public class DaliSensorChannel : DaliBaseSensor, IDaliSensorChannel
  {
    #region Member fields

    private EnumAppSensorType m_eSensorType;

    private List<IDaliRealSensorInstanceContainer> m_liDaliRealSensorInstanceContainers;

    #endregion

    #region Properties

    public EnumAppSensorType SensorType
    {
      get
      {
        return m_eSensorType;
      }
    }

    public List<IDaliRealSensorInstanceContainer> SensorInstanceContainers
    {
      get
      {
        return m_liDaliRealSensorInstanceContainers;
      }
    }

    public bool HasAssignedRealSensorInstanceContainers
    {
      get
      {
        return (GetNumberOfAssignedSensorInstanceContainers() > 0);
      }
    }

    #endregion

    #region Constructor and destructor

    public DaliSensorChannel()
    : this(UInt32.MaxValue, string.Empty, EnumAppSensorType.stUnused, false)
    {
    }

    public DaliSensorChannel(UInt32 _nInstanceNumber, string _sName, EnumAppSensorType _eSensorType, Boolean _fIsSelected)
    : base(_nInstanceNumber, _sName, EnumDaliSensorAssignmentState.dasNotAssigned, _fIsSelected)
    {
      m_eSensorType = _eSensorType;
      m_liDaliRealSensorInstanceContainers = new List<IDaliRealSensorInstanceContainer>();
    }

    #endregion

    #region Methods

    public Boolean AddRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
    {
      if (_daliRealSensorInstanceContainer == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));

      // A channel holds at most two containers; further calls return false and do not change
      // anything.
      if (SensorInstanceContainers.Count == 2)
        return false;

      // Sets the back-reference so that the container's state changes reach this channel.
      _daliRealSensorInstanceContainer.DaliSensorChannel = this;

      SensorInstanceContainers.Add(_daliRealSensorInstanceContainer);

      return true;
    }

    public IDaliRealSensorInstanceContainer GetDaliRealSensorInstanceContainer(UInt32 _nInstanceNumber)
    {
      if (_nInstanceNumber < 1) throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "_nInstanceNumber", _nInstanceNumber.ToString()));

      // Numbers must lie in 1 to 2, matching the two-container limit. Returns null if no container
      // has that number.
      if (_nInstanceNumber > 2) throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", "_nInstanceNumber", 2));

      IDaliRealSensorInstanceContainer containerMatch = null;

      foreach (IDaliRealSensorInstanceContainer container in SensorInstanceContainers)
      {
        if (container.InstanceNumber == _nInstanceNumber)
        {
          containerMatch = container;
          break;
        }
      }

      return containerMatch;
    }

    public void UpdateAssignmentState()
    {
      Int32 nNumberOfAssignedSensorContainers = GetNumberOfAssignedSensorInstanceContainers();
      Int32 nNumberOfSensorContainersTotal = SensorInstanceContainers.Count;

      EnumDaliSensorAssignmentState eAssignmentState = EnumDaliSensorAssignmentState.dasAssigned;

      // A channel with no containers comes out as not assigned, and one where every container is
      // filled comes out as assigned.
      if (nNumberOfAssignedSensorContainers == 0)
      {
        eAssignmentState = EnumDaliSensorAssignmentState.dasNotAssigned;
      }
      else
      {
        if (nNumberOfAssignedSensorContainers < nNumberOfSensorContainersTotal)
        {
          eAssignmentState = EnumDaliSensorAssignmentState.dasPartiallyAssigned;
        }
      }
      AssignmentState = eAssignmentState;
    }

    private Int32 GetNumberOfAssignedSensorInstanceContainers()
    {
      Int32 nAssignedSensorContainers = 0;

      foreach (IDaliRealSensorInstanceContainer container in SensorInstanceContainers)
      {
        if (container.IsAssigned)
          nAssignedSensorContainers += 1;
      }
      return nAssignedSensorContainers;
    }

    #endregion
  }
}
