using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// A DALI group holding one container per assigned real device, plus empty containers that keep
  /// a short address in the group without a device. Its group assignment table and empty container
  /// table are read from the containers' short addresses. The containers are linked to this group;
  /// the real devices are told by their manager.
  /// </summary>
  public class DaliGroup : DaliVirtualDevice, IDaliGroup
  {
    #region Member fields

    private EnumDaliGroupType m_eGroupType;

    private List<IDaliRealDeviceContainer> m_liAssignedRealDeviceContainers;

    #endregion

    #region Properties

    public EnumDaliGroupType GroupType
    {
      get
      {
        return m_eGroupType;
      }
    }

    public List<IDaliRealDeviceContainer> AssignedRealDeviceContainers
    {
      get
      {
        return m_liAssignedRealDeviceContainers;
      }
      set
      {
        m_liAssignedRealDeviceContainers = value ?? new List<IDaliRealDeviceContainer>();
        UpdateAssignmentState(false);
      }
    }

    public int CountAssignedRealDeviceContainers
    {
      get
      {
        return m_liAssignedRealDeviceContainers.Count;
      }
    }

    public bool HasNotAssignedRealDeviceContainer
    {
      get
      {
        return m_liAssignedRealDeviceContainers.Exists(c => !c.IsAssigned);
      }
    }

    public List<IDaliRealDevice> AssignedRealDevices
    {
      get
      {
        List<IDaliRealDevice> liRealDevices = new List<IDaliRealDevice>();

        foreach (IDaliRealDeviceContainer container in m_liAssignedRealDeviceContainers)
        {
          if (container.IsAssigned)
            liRealDevices.Add(container.DaliRealDevice);
        }
        return liRealDevices;
      }
    }

    public int CountAssignedRealDevices
    {
      get
      {
        return AssignedRealDevices.Count;
      }
    }

    /// <summary>
    /// The short addresses of the containers without a real device (addresses outside 1..64 are
    /// left out).
    /// </summary>
    public EmptyContainerTable EmptyContainerTable
    {
      get
      {
        EmptyContainerTable emptyContainerTable = new EmptyContainerTable();

        foreach (IDaliRealDeviceContainer container in m_liAssignedRealDeviceContainers)
        {
          if (!container.IsAssigned && IsValidShortAddress(container.ShortAddress))
            emptyContainerTable.Assign(container.ShortAddress);
        }
        return emptyContainerTable;
      }
    }

    /// <summary>
    /// The short addresses of the containers that hold a real device (addresses outside 1..64 are
    /// left out).
    /// </summary>
    public GroupAssignmentTable GroupAssignmentTable
    {
      get
      {
        GroupAssignmentTable groupAssignmentTable = new GroupAssignmentTable();

        foreach (IDaliRealDeviceContainer container in m_liAssignedRealDeviceContainers)
        {
          if (container.IsAssigned && IsValidShortAddress(container.ShortAddress))
            groupAssignmentTable.Assign(container.ShortAddress);
        }
        return groupAssignmentTable;
      }
    }

    public override bool IsAssigned
    {
      get
      {
        return m_liAssignedRealDeviceContainers.Exists(c => c.IsAssigned);
      }
    }

    #endregion

    #region Constructor and destructor

    public DaliGroup()
    : this(UInt32.MaxValue, string.Empty, EnumDaliGroupType.Brightness, EnumDaliDeviceCommissioningState.dcsNotCommissioned)
    {
    }

    public DaliGroup(UInt32 _nInstanceNumber, string _sName, EnumDaliGroupType _eGroupType, EnumDaliDeviceCommissioningState _eCommissioningState)
    : base(EnumDaliDeviceCategory.dcGroup, _nInstanceNumber, _sName, 0, _eCommissioningState)
    {
      m_eGroupType = _eGroupType;
      m_liAssignedRealDeviceContainers = new List<IDaliRealDeviceContainer>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds the container (once) and links it to this group.
    /// </summary>
    public void AddRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
    {
      if (_realDeviceContainer == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDeviceContainer"));

      DaliRealDeviceContainer daliRealDeviceContainer = _realDeviceContainer as DaliRealDeviceContainer;
      if (daliRealDeviceContainer != null)
      {
        daliRealDeviceContainer.DaliGroup = this;
      }
      else if (_realDeviceContainer.DaliGroup != this)
      {
        throw new ArgumentException(string.Format("Argument is not valid. ['{0}' belongs to another group]", "_realDeviceContainer"));
      }

      if (m_liAssignedRealDeviceContainers.Contains(_realDeviceContainer))
        return;

      m_liAssignedRealDeviceContainers.Add(_realDeviceContainer);
      UpdateAssignmentStateOfGroup(_realDeviceContainer.IsAssigned);
    }

    /// <summary>
    /// Puts the device into an empty container (the one with the given short address if there is
    /// one, else the first) or, without an empty container, into a new one from the factory.
    /// </summary>
    public void AssignRealDeviceOrCreateContainer(IDaliRealDevice _realDevice, byte _bShortAddressForRealDeviceContainer, Func<IDaliGroup, IDaliRealDevice, byte, IDaliRealDeviceContainer> _fncCreateRealDeviceContainer)
    {
      if (_realDevice == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));

      if (_fncCreateRealDeviceContainer == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_fncCreateRealDeviceContainer"));

      if (GetRealDeviceContainer(_realDevice) != null) throw new InvalidOperationException("Incorrect function call. [The real device is already assigned to this group]");

      IDaliRealDeviceContainer emptyContainer =
        m_liAssignedRealDeviceContainers.Find(c => !c.IsAssigned && c.ShortAddress == _bShortAddressForRealDeviceContainer) ??
        m_liAssignedRealDeviceContainers.Find(c => !c.IsAssigned);

      if (emptyContainer != null)
      {
        AssignRealDeviceToEmptyContainer(emptyContainer, _realDevice);
      }
      else
      {
        AddRealDeviceContainer(_fncCreateRealDeviceContainer(this, _realDevice, _bShortAddressForRealDeviceContainer));
      }
    }

    public void AssignRealDeviceToEmptyContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice)
    {
      if (_realDeviceContainer == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDeviceContainer"));

      if (!m_liAssignedRealDeviceContainers.Contains(_realDeviceContainer)) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' is not a container of this group]", "_realDeviceContainer"));

      // The container tells this group about the change.
      _realDeviceContainer.AssignRealDevice(_realDevice);
    }

    /// <summary>
    /// Empties the device's container; the container stays in the group as an empty container.
    /// </summary>
    public void DeAssignRealDevice(IDaliRealDevice _realDevice)
    {
      IDaliRealDeviceContainer container = GetRealDeviceContainer(_realDevice);

      if (container != null)
      {
        container.DeAssignRealDevice();
      }
    }

    public void DeAssignAllRealDevices()
    {
      BeginUpdate();
      foreach (IDaliRealDeviceContainer container in m_liAssignedRealDeviceContainers)
      {
        container.DeAssignRealDevice();
      }
      EndUpdate();
    }

    public IDaliRealDeviceContainer GetRealDeviceContainer(IDaliRealDevice _realDevice)
    {
      if (_realDevice == null)
        return null;

      return m_liAssignedRealDeviceContainers.Find(c => c.IsAssigned && c.DaliRealDevice.ID == _realDevice.ID);
    }

    public bool RemoveRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
    {
      if (_realDeviceContainer == null || !m_liAssignedRealDeviceContainers.Remove(_realDeviceContainer))
        return false;

      UpdateAssignmentStateOfGroup(_realDeviceContainer.IsAssigned);
      return true;
    }

    public override void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice)
    {
      IDaliRealDevice daliRealDevice = _realDevice as IDaliRealDevice;
      if (daliRealDevice == null) throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must be a real device]", "_realDevice"));

      AssignRealDeviceOrCreateContainer(daliRealDevice, daliRealDevice.GetShortAddressForAssignment(),
        (daliGroup, realDevice, bShortAddress) => new DaliRealDeviceContainer(daliGroup, realDevice, bShortAddress));
    }

    /// <summary>
    /// Called by a container of this group after its assignment changed.
    /// </summary>
    internal void UpdateAssignmentStateOfGroup(bool _fAssignmentChanged)
    {
      UpdateAssignmentState(_fAssignmentChanged);
    }

    private static bool IsValidShortAddress(byte _bShortAddress)
    {
      return (_bShortAddress >= DaliConst.bETS_SHORT_ADDRESS_MIN && _bShortAddress <= DaliConst.bETS_SHORT_ADDRESS_MAX);
    }

    #endregion
  }
}
