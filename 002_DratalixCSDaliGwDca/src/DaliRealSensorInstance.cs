using System;
using System.Collections.Generic;
using System.Linq;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// One sensor instance of a physical sensor. It can be placed in at most one instance container,
  /// and its assignment state follows from whether a container is set.
  /// </summary>
  public class DaliRealSensorInstance : DaliBaseSensor, IDaliRealSensorInstance
  {
    #region Member fields

    private IDaliRealSensorInstanceContainer m_assignedSensorInstanceContainer;

    private EnumDaliSensorInstanceType m_eType;

    private SubInformationOfDaliSensorInstanceType m_subInformation;

    private IDaliRealSensor m_daliRealSensor;

    #endregion

    #region Properties

    public new string Name
    {
      get
      {
        return base.Name;
      }
    }

    public IDaliRealSensorInstanceContainer AssignedSensorInstanceContainer
    {
      get
      {
        return m_assignedSensorInstanceContainer;
      }
    }

    public EnumDaliSensorInstanceType Type
    {
      get
      {
        return m_eType;
      }
    }

    public SubInformationOfDaliSensorInstanceType SubInformation
    {
      get
      {
        return m_subInformation;
      }
    }

    public IDaliRealSensor DaliRealSensor
    {
      get
      {
        return m_daliRealSensor;
      }
      set
      {
        m_daliRealSensor = value;
      }
    }

    public bool HasGenericDratalixType
    {
      get
      {
        return GetHasGenericDratalixType();
      }
    }

    public bool HasSupportedType
    {
      get
      {
        return GetHasSupportedType();
      }
    }

    public bool IsAssigned
    {
      get
      {
        return (m_assignedSensorInstanceContainer != null);
      }
    }

    #endregion

    #region Constructor and destructor

    /// <summary>
    /// The default instance number UInt32.MaxValue and the itUnused type mark an instance that has
    /// not been configured.
    /// </summary>
    public DaliRealSensorInstance()
    : this(UInt32.MaxValue, string.Empty, EnumDaliSensorInstanceType.itUnused, new SubInformationOfDaliSensorInstanceType())
    {
    }

    public DaliRealSensorInstance(UInt32 _nInstanceNumber, string _sName, EnumDaliSensorInstanceType _eType,
    SubInformationOfDaliSensorInstanceType _subInformation)
    : base(_nInstanceNumber, _sName, EnumDaliSensorAssignmentState.dasNotAssigned, false)
    {
      // Each instance gets a new identity, even when it is built with the same number and name as
      // another.
      m_gID = Guid.NewGuid();
      m_assignedSensorInstanceContainer = null;
      m_eType = _eType;
      m_subInformation = _subInformation;
      m_daliRealSensor = null;
    }

    #endregion

    #region Methods

    public void AssignSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
    {
      // A null container is rejected here so that DeAssignSensorInstanceContainer stays the only
      // way to clear the link.
      if (_daliRealSensorInstanceContainer == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));

      // Only one container can hold this instance at a time; to move it, deassign it first.
      if (!CanAssignRealSensorInstanceContainer(_daliRealSensorInstanceContainer))
      {
        throw new InvalidOperationException("Incorrect function call.");
      }

      m_assignedSensorInstanceContainer = _daliRealSensorInstanceContainer;

      // Refreshes this instance's state and then the owning real sensor's state, so the sensor's
      // aggregate view stays current.
      UpdateAssignmentState();
    }

    public bool CanAssignRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
    {
      Boolean fOk = true;

      if (_daliRealSensorInstanceContainer == null) fOk = false;
      if (IsAssigned) fOk = false;

      return fOk;
    }

    public void DeAssignSensorInstanceContainer()
    {
      m_assignedSensorInstanceContainer = null;

      UpdateAssignmentState();
    }

    /// <summary>
    /// Builds a map from 1-based instance number to type and sub-info. Index i in both lists
    /// becomes number i+1, and unused or unsupported types are skipped without renumbering. For
    /// example, types [Pushbutton, Unused, Pushbutton] give keys 1 and 3.
    /// </summary>
    public static Dictionary<UInt32, IDaliSensorInstanceTypeAndSubInfo> CreateListDaliSensorInstanceTypeAndSubInfos(List<EnumDaliSensorInstanceType> _liDaliSensorInstanceTypes,
    List<SubInformationOfDaliSensorInstanceType> _liDaliSubInfos)
    {
      if (_liDaliSensorInstanceTypes == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDaliSensorInstanceTypes"));

      if (_liDaliSubInfos == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDaliSubInfos"));

      // Both lists must be the same length, because sub-info is matched to a type by position.
      if (_liDaliSensorInstanceTypes.Count != _liDaliSubInfos.Count) throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "Count", _liDaliSubInfos.Count));

      Dictionary<UInt32, IDaliSensorInstanceTypeAndSubInfo> dic = new Dictionary<uint, IDaliSensorInstanceTypeAndSubInfo>();

      Int32 nInstanceIndex = 0;

      foreach (EnumDaliSensorInstanceType eType in _liDaliSensorInstanceTypes)
      {
        // Only add the sensor to the dictionary, if it's instance type is supported.
        if (eType != EnumDaliSensorInstanceType.itUnused && eType != EnumDaliSensorInstanceType.itNotSupported)
        {
          // Numbers stay tied to the list position even when earlier entries were skipped.
          UInt32 nInstanceNumber = (UInt32)(nInstanceIndex + 1);
          SubInformationOfDaliSensorInstanceType subInfo = _liDaliSubInfos.ElementAt(nInstanceIndex);

          IDaliSensorInstanceTypeAndSubInfo daliSensorInstanceTypeAndSubInfo = new DaliSensorInstanceTypeAndSubInfo(eType, subInfo);

          dic.Add(nInstanceNumber, daliSensorInstanceTypeAndSubInfo);
        }

        nInstanceIndex++;
      }

      return dic;
    }

    public static IDaliRealSensorInstance CreateSensorInstanceWithSensorInstanceTypeAndSubInfo(UInt32 _nInstanceNumber, string _sName, IDaliSensorInstanceTypeAndSubInfo _sensorInstanceTypeAndSubInfo)
    {
      if (_sensorInstanceTypeAndSubInfo == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_sensorInstanceTypeAndSubInfo"));

      // Instance numbers are 1-based and may go up to 32.
      if (_nInstanceNumber < 1) throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "_nInstanceNumber", _nInstanceNumber.ToString()));

      if (_nInstanceNumber > 32) throw new ArgumentException(string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']", "_nInstanceNumber", 32));

      EnumDaliSensorInstanceType eType = _sensorInstanceTypeAndSubInfo.DaliSensorInstanceType;
      SubInformationOfDaliSensorInstanceType subInfo = _sensorInstanceTypeAndSubInfo.SubInfo;

      IDaliRealSensorInstance sensorInstance = new DaliRealSensorInstance(_nInstanceNumber, _sName, eType, subInfo);

      return sensorInstance;
    }

    public static bool GetTypeIsGenericDratalix(EnumDaliSensorInstanceType _eDaliSensorInstanceType, SubInformationOfDaliSensorInstanceType _subInfo)
    {
      // A generic type needs both the pushbutton type and the flag in the sub-info; a null
      // sub-info never counts as generic.
      return (_eDaliSensorInstanceType == EnumDaliSensorInstanceType.itPushButton &&
              _subInfo != null && _subInfo.IsGenericDratalix);
    }

    private bool GetHasSupportedType()
    {
      bool fHasSupportedType = false;

      // A pushbutton counts as supported only in its generic form. Every other type counts as
      // supported unless it is NotSupported or Unused.
      if (GetHasGenericDratalixType() ||
         (Type != EnumDaliSensorInstanceType.itPushButton &&
         Type != EnumDaliSensorInstanceType.itNotSupported &&
         Type != EnumDaliSensorInstanceType.itUnused))
      {
        fHasSupportedType = true;
      }
      return fHasSupportedType;
    }

    private bool GetHasGenericDratalixType()
    {
      return GetTypeIsGenericDratalix(m_eType, m_subInformation);
    }

    private void UpdateAssignmentState()
    {
      if (IsAssigned)
      {
        AssignmentState = EnumDaliSensorAssignmentState.dasAssigned;
      }
      else
      {
        AssignmentState = EnumDaliSensorAssignmentState.dasNotAssigned;
      }

      // The real sensor may not be set yet, so propagation is skipped in that case.
      if (DaliRealSensor != null)
      {
        DaliRealSensor.UpdateAssignmentState();
      }
    }

    #endregion
  }
}
