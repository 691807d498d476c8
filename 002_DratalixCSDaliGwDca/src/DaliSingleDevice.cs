using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A virtual device that stands for one control gear of the given device type under its own
  /// short address, and can be bound to one real device. Only this side of the link is set; the
  /// real device is told by its manager.
  /// </summary>
  public class DaliSingleDevice : DaliVirtualDevice, IDaliSingleDevice
  {
    #region Member fields

    private EnumDaliDeviceType m_eDaliDeviceType;

    private byte m_bDaliSubType;

    private IDaliRealDevice m_assignedRealDevice;

    #endregion

    #region Properties

    public EnumDaliDeviceType DaliDeviceType
    {
      get
      {
        return m_eDaliDeviceType;
      }
    }

    /// <summary>
    /// For a colour control gear the EnumDaliColourType value; 0xFF for none.
    /// </summary>
    public byte DaliSubType
    {
      get
      {
        return m_bDaliSubType;
      }
    }

    public IDaliRealDevice AssignedRealDevice
    {
      get
      {
        return m_assignedRealDevice;
      }
    }

    public override bool IsAssigned
    {
      get
      {
        return (m_assignedRealDevice != null);
      }
    }

    #endregion

    #region Constructor and destructor

    public DaliSingleDevice()
    : this(UInt32.MaxValue, string.Empty, 0, EnumDaliDeviceType.Unused, 0xFF, EnumDaliDeviceCommissioningState.dcsNotCommissioned)
    {
    }

    public DaliSingleDevice(UInt32 _nInstanceNumber, string _sName, byte _bShortAddress, EnumDaliDeviceType _eDaliDeviceType, byte _bDaliSubType, EnumDaliDeviceCommissioningState _eCommissioningState)
    : base(EnumDaliDeviceCategory.dcSingleDevice, _nInstanceNumber, _sName, _bShortAddress, _eCommissioningState)
    {
      m_eDaliDeviceType = _eDaliDeviceType;
      m_bDaliSubType = _bDaliSubType;
      m_assignedRealDevice = null;
    }

    #endregion

    #region Methods

    public void AssignRealDevice(IDaliRealDevice _daliRealDevice)
    {
      if (_daliRealDevice == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDevice"));

      if (IsAssigned) throw new InvalidOperationException("Incorrect function call. [The single device already has a real device]");

      m_assignedRealDevice = _daliRealDevice;
      UpdateAssignmentState(true);
      NotifyPropertyChanged(nameof(AssignedRealDevice));
    }

    public void DeAssignRealDevice()
    {
      if (!IsAssigned)
        return;

      m_assignedRealDevice = null;
      UpdateAssignmentState(true);
      NotifyPropertyChanged(nameof(AssignedRealDevice));
    }

    public override void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice)
    {
      IDaliRealDevice daliRealDevice = _realDevice as IDaliRealDevice;
      if (daliRealDevice == null) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must be a real device]", "_realDevice"));

      AssignRealDevice(daliRealDevice);
    }

    #endregion
  }
}
