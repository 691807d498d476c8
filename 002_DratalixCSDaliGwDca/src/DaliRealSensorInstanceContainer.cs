using System;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// An instance slot inside a sensor channel. It holds at most one real sensor instance, or it can
  /// remember a prepared address and instance number for an assignment that has not been made yet.
  /// </summary>
  public class DaliRealSensorInstanceContainer : DaliBaseSensor, IDaliRealSensorInstanceContainer
  {
    #region Member fields

    private EnumDaliSensorInstanceType m_eType;

    private IDaliSensorChannel m_daliSensorChannel;

    private IDaliRealSensorInstance m_assignedSensorInstance;

    private Boolean m_fIsPreparedForAssignment;

    private Byte m_bPreparedEtsShortAddressOfAssignedSensor;

    private UInt32 m_nPreparedInstanceNumberOfAssignedSensorInstance;

    #endregion

    #region Properties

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
        return GetSubInformation();
      }
    }

    public new string Name
    {
      get
      {
        return GetName();
      }
    }

    public string AssignedName
    {
      get
      {
        return GetAssignedName();
      }
    }

    public IDaliSensorChannel DaliSensorChannel
    {
      get
      {
        return m_daliSensorChannel;
      }
      set
      {
        m_daliSensorChannel = value;
      }
    }

    public IDaliRealSensorInstance AssignedSensorInstance
    {
      get
      {
        return m_assignedSensorInstance;
      }
    }

    public Byte EtsShortAddressOfSensor
    {
      get
      {
        return GetEtsShortAddressOfAssignedSensor();
      }
    }

    public UInt32 InstanceNumberOfAssignedSensorInstance
    {
      get
      {
        return GetInstanceNumberOfAssignedSensorInstance();
      }
    }

    public Boolean IsAssigned
    {
      get
      {
        return (m_assignedSensorInstance != null);
      }
    }

    public Boolean IsPreparedForAssignment
    {
      get
      {
        return m_fIsPreparedForAssignment;
      }
    }

    public Byte PreparedEtsShortAddressOfAssignedSensor
    {
      get
      {
        return m_bPreparedEtsShortAddressOfAssignedSensor;
      }
    }

    public UInt32 PreparedInstanceNumberOfAssignedSensorInstance
    {
      get
      {
        return m_nPreparedInstanceNumberOfAssignedSensorInstance;
      }
    }

    #endregion

    #region Constructor and destructor

    /// <summary>
    /// Default number UInt32.MaxValue and type itUnused.
    /// </summary>
    public DaliRealSensorInstanceContainer()
    : this(UInt32.MaxValue, EnumDaliSensorInstanceType.itUnused)
    {
    }

    /// <summary>
    /// Builds a slot that remembers which sensor instance it should receive later. A short address
    /// of 0 and an instance number of UInt32.MaxValue are the "not prepared" sentinel values, so
    /// both are rejected here.
    /// </summary>
    public DaliRealSensorInstanceContainer(UInt32 _nInstanceNumber, EnumDaliSensorInstanceType _eType, Byte _bPreparedEtsShortAddressOfAssignedSensor, UInt32 _nPreparedInstanceNumberOfAssignedSensorInstance)
    : this(_nInstanceNumber, _eType)
    {
      if (_bPreparedEtsShortAddressOfAssignedSensor == 0) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '{1}']", "_bPreparedEtsShortAddressOfAssignedSensor", _bPreparedEtsShortAddressOfAssignedSensor));

      if (_nPreparedInstanceNumberOfAssignedSensorInstance == UInt32.MaxValue) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '{1}']", "_nPreparedInstanceNumberOfAssignedSensorInstance", _nPreparedInstanceNumberOfAssignedSensorInstance));

      m_bPreparedEtsShortAddressOfAssignedSensor = _bPreparedEtsShortAddressOfAssignedSensor;
      m_nPreparedInstanceNumberOfAssignedSensorInstance = _nPreparedInstanceNumberOfAssignedSensorInstance;

      // Must run after the prepared fields are stored, because it reads them.
      InitIsPreparedForAssignment();
    }

    public DaliRealSensorInstanceContainer(UInt32 _nInstanceNumber, EnumDaliSensorInstanceType _eType)
    : base(_nInstanceNumber, string.Empty, EnumDaliSensorAssignmentState.dasNotAssigned, false)
    {
      m_eType = _eType;
      m_daliSensorChannel = null;
      m_assignedSensorInstance = null;
      // Starts with no prepared assignment; short address 0 and UInt32.MaxValue are the sentinels.
      SetPreparedForAssignmentToDefault();
    }

    #endregion

    #region Methods

    public void AssignRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
    {
      if (_daliRealSensorInstance == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));

      if (_daliRealSensorInstance.IsAssigned) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' is already assigned]", "_daliRealSensorInstance"));

      if (!CanAssignRealSensorInstance(_daliRealSensorInstance))
      {
        throw new InvalidOperationException("Incorrect function call.");
      }
      // Both the assignment and the state refresh happen between BeginUpdate and EndUpdate.
      BeginUpdate();

      // Setting the instance also clears any prepared data, so IsPreparedForAssignment becomes
      // false.
      InitRealSensorInstanceAssignment(_daliRealSensorInstance);

      UpdateAssignmentState();

      EndUpdate();
    }

    public Boolean CanAssignRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
    {
      Boolean fOk = true;

      if (_daliRealSensorInstance == null) return false;
      if (IsAssigned) fOk = false;
      if (_daliRealSensorInstance.IsAssigned) fOk = false;

      // The types must match exactly.
      if (m_eType != _daliRealSensorInstance.Type) fOk = false;

      // A generic pushbutton slot accepts only a generic instance. A slot that is not yet assigned
      // always reports generic sub-info for pushbuttons, so it accepts only generic pushbuttons.
      if (DaliRealSensorInstance.GetTypeIsGenericDratalix(m_eType, SubInformation) &&
         _daliRealSensorInstance.HasGenericDratalixType == false)
      {
        fOk = false;
      }

      return fOk;
    }

    public void DeAssignRealSensorInstance()
    {
      // Also clears the prepared data, so a slot that has been deassigned is no longer prepared.
      InitRealSensorInstanceAssignment(null);
      UpdateAssignmentState();
    }

    /// <summary>
    /// Sub-info that an empty slot reports for its type. For a pushbutton this is resolution 0 with
    /// the vendor flag, raw 0x0100; for all other types it is 0x0000.
    /// </summary>
    private SubInformationOfDaliSensorInstanceType CreateCompatibleSubInformationForInstanceType(EnumDaliSensorInstanceType _eType)
    {
      SubInformationOfDaliSensorInstanceType subInformation = new SubInformationOfDaliSensorInstanceType();

      switch (_eType)
      {
        case EnumDaliSensorInstanceType.itPushButton:
          {
            const Byte bGENERIC_DRATALIX_RESOLUTION = SubInformationOfDaliSensorInstanceType.bNO_SUBINFO;
            const Byte bGENERIC_DRATALIX_ADDITIONAL_INFO = SubInformationOfDaliSensorInstanceType.bFLAG_ADDITIONAL_INFO_DRATALIX;

            subInformation = new SubInformationOfDaliSensorInstanceType(bGENERIC_DRATALIX_RESOLUTION, bGENERIC_DRATALIX_ADDITIONAL_INFO);
            break;
          }
      }

      return subInformation;
    }

    private string GetAssignedName()
    {
      string sName = GetName();

      if (IsAssigned)
      {
        // Assumes that an assigned instance has its real sensor set; otherwise this line throws.
        string sDeviceName = AssignedSensorInstance.DaliRealSensor.AssignedName;
        string sSensorInstanceName = AssignedSensorInstance.Name;

        sName = string.Format(Resources.sFormatSensorInstanceContainerName, sDeviceName, sSensorInstanceName);
      }
      return sName;
    }

    private Byte GetEtsShortAddressOfAssignedSensor()
    {
      // 0 means there is no sensor or no real sensor behind the instance.
      Byte bEtsShortAddressOfAssignedSensor = 0;

      if (IsAssigned && AssignedSensorInstance.DaliRealSensor != null)
      {
        bEtsShortAddressOfAssignedSensor = AssignedSensorInstance.DaliRealSensor.ShortAddress;
      }
      return bEtsShortAddressOfAssignedSensor;
    }

    private UInt32 GetInstanceNumberOfAssignedSensorInstance()
    {
      // UInt32.MaxValue means no instance is assigned.
      UInt32 nNumberOfAssignedSensorInstance = UInt32.MaxValue;

      if (IsAssigned)
      {
        nNumberOfAssignedSensorInstance = AssignedSensorInstance.InstanceNumber;
      }
      return nNumberOfAssignedSensorInstance;
    }

    private string GetName()
    {
      string sDeviceName = string.Empty;
      string sSensorInstanceName = string.Empty;

      if (IsAssigned)
      {
        sDeviceName = AssignedSensorInstance.DaliRealSensor.Name;
        sSensorInstanceName = AssignedSensorInstance.Name;
      }
      else
      {
        sDeviceName = Resources.sSensorBaseName;
        // When the slot is empty, the name is built from the type and the sub-info it would
        // expect.
        sSensorInstanceName = Helper.HelperSensorsViews.DaliRealSensorInstanceTypeAndSubInfoAsStringLong(m_eType, SubInformation);
      }

      return string.Format(Resources.sFormatSensorInstanceContainerName, sDeviceName, sSensorInstanceName);
    }

    private SubInformationOfDaliSensorInstanceType GetSubInformation()
    {
      SubInformationOfDaliSensorInstanceType subInfo;

      // Once a slot is assigned, it reports the instance's own sub-info instead of the one derived
      // from its type.
      if (IsAssigned)
      {
        subInfo = m_assignedSensorInstance.SubInformation;
      }
      else
      {
        subInfo = CreateCompatibleSubInformationForInstanceType(m_eType);
      }

      return subInfo;
    }

    private void InitIsPreparedForAssignment()
    {
      m_fIsPreparedForAssignment = false;

      // The slot is prepared only while it is empty and both prepared values are different from
      // their sentinels.
      if (m_assignedSensorInstance == null &&
          m_bPreparedEtsShortAddressOfAssignedSensor != 0 &&
          m_nPreparedInstanceNumberOfAssignedSensorInstance != UInt32.MaxValue)
      {
        m_fIsPreparedForAssignment = true;
      }
    }

    private void InitRealSensorInstanceAssignment(IDaliRealSensorInstance _daliRealSensorInstance)
    {
      m_assignedSensorInstance = _daliRealSensorInstance;

      SetPreparedForAssignmentToDefault();
    }

    private void SetPreparedForAssignmentToDefault()
    {
      m_bPreparedEtsShortAddressOfAssignedSensor = 0;
      m_nPreparedInstanceNumberOfAssignedSensorInstance = UInt32.MaxValue;
      m_fIsPreparedForAssignment = false;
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

      // Propagates the change up to the channel so that its aggregate state recomputes.
      if (DaliSensorChannel != null)
      {
        DaliSensorChannel.UpdateAssignmentState();
      }
    }

    #endregion
  }
}
