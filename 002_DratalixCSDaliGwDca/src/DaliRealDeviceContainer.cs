using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A slot of a group that holds at most one real device under a short address. Without a real
  /// device it is an empty container that keeps its short address (and name) in the group. While a
  /// device is assigned, Name and AssignedName are those of the device.
  /// </summary>
  public class DaliRealDeviceContainer : DaliVirtualDevice, IDaliRealDeviceContainer
  {
    #region Member fields

    private string m_sAssignedName;

    private IDaliGroup m_daliGroup;

    private IDaliRealDevice m_daliRealDevice;

    #endregion

    #region Properties

    public override string Name
    {
      get
      {
        return IsAssigned ? m_daliRealDevice.Name : base.Name;
      }
      set
      {
        base.Name = value;
      }
    }

    /// <summary>
    /// The assigned name of the real device; renaming an assigned container renames the device's
    /// assigned name.
    /// </summary>
    public string AssignedName
    {
      get
      {
        return IsAssigned ? m_daliRealDevice.AssignedName : m_sAssignedName;
      }
      set
      {
        SetAssignedName(value);
      }
    }

    public IDaliGroup DaliGroup
    {
      get
      {
        return m_daliGroup;
      }
      internal set
      {
        m_daliGroup = value;
      }
    }

    public IDaliRealDevice DaliRealDevice
    {
      get
      {
        return m_daliRealDevice;
      }
    }

    public override bool IsAssigned
    {
      get
      {
        return (m_daliRealDevice != null);
      }
    }

    #endregion

    #region Constructor and destructor

    /// <summary>
    /// An empty container with the given name and short address.
    /// </summary>
    public DaliRealDeviceContainer(string _sName, byte _bShortAddress, IDaliGroup _daliGroup)
    : base(EnumDaliDeviceCategory.dcRealDeviceContainer, uint.MaxValue, _sName ?? string.Empty, _bShortAddress, EnumDaliDeviceCommissioningState.dcsNotCommissioned)
    {
      m_sAssignedName = _sName ?? string.Empty;
      m_daliGroup = _daliGroup;
      m_daliRealDevice = null;
    }

    /// <summary>
    /// A container that holds the given real device under the given short address. Only this side
    /// of the link is set; the device is told by its manager.
    /// </summary>
    public DaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _daliRealDevice, byte _bShortAddress)
    : this(string.Empty, _bShortAddress, _daliGroup)
    {
      if (_daliRealDevice == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDevice"));

      m_daliRealDevice = _daliRealDevice;
      UpdateAssignmentState(false);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Puts the real device into this empty container; the short address of the container stays.
    /// </summary>
    public void AssignRealDevice(IDaliRealDevice _daliRealDevice)
    {
      if (_daliRealDevice == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDevice"));

      if (IsAssigned) throw new InvalidOperationException("Incorrect function call. [The container already holds a real device]");

      m_daliRealDevice = _daliRealDevice;
      OnAssignmentChanged();
    }

    /// <summary>
    /// Leaves the container empty but in its group; it keeps the device's names.
    /// </summary>
    public void DeAssignRealDevice()
    {
      if (!IsAssigned)
        return;

      BeginUpdate();
      base.Name = m_daliRealDevice.Name;
      m_sAssignedName = m_daliRealDevice.AssignedName;
      m_daliRealDevice = null;
      OnAssignmentChanged();
      EndUpdate();
    }

    public override void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice)
    {
      IDaliRealDevice daliRealDevice = _realDevice as IDaliRealDevice;
      if (daliRealDevice == null) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must be a real device]", "_realDevice"));

      AssignRealDevice(daliRealDevice);
    }

    private void OnAssignmentChanged()
    {
      UpdateAssignmentState(true);
      NotifyPropertyChanged(nameof(DaliRealDevice));

      // Lets the group follow the change of its container.
      (m_daliGroup as DaliGroup)?.UpdateAssignmentStateOfGroup(true);
    }

    private void SetAssignedName(string _sName)
    {
      if (IsAssigned)
      {
        m_daliRealDevice.AssignedName = _sName;
      }
      else
      {
        if (m_sAssignedName == _sName)
          return;

        m_sAssignedName = _sName;
      }
      NotifyPropertyChanged(nameof(AssignedName));
    }

    #endregion
  }
}
