using System.Collections.Generic;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// A physical control gear with short and long address and up to 10 device types. It links
    /// directly to every virtual device it is assigned to (single devices and the containers of
    /// groups); the assignment managers keep both sides of a link in step.
    /// </summary>
    public class DaliRealDevice
        : DaliBaseDevice, IDaliRealDevice
    {
        /// <summary>
        /// A control gear reports at most 10 device types, one byte each (see DbConst).
        /// </summary>
        public const byte bMAX_NO_DEVICE_TYPES                  = (byte)DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE;

        private string m_sAssignedName                          = string.Empty;
        private byte m_bAssignedShortAddress;
        private List<IDaliDeviceTypeAndSubInfo> m_liDaliDeviceTypeAndSubInfos;
        private List<IDaliVirtualDevice> m_liAssignedVirtualDevices;


        #region --- Property ---

        /// <summary>
        /// Gets/Sets the assigned (projected) name.
        /// </summary>
        public string AssignedName
        {
            get { return m_sAssignedName; }
            set { SetAssignedName(value); }
        }

        /// <summary>
        /// Gets/Sets the assigned (projected) short address; 0 when none is assigned.
        /// </summary>
        public byte AssignedShortAddress
        {
            get { return m_bAssignedShortAddress; }
            set { SetAssignedShortAddress(value); }
        }

        public List<IDaliDeviceTypeAndSubInfo> DaliDeviceTypeAndSubInfos
        {
            get { return m_liDaliDeviceTypeAndSubInfos; }
            set { m_liDaliDeviceTypeAndSubInfos = value ?? new List<IDaliDeviceTypeAndSubInfo>(); NotifyPropertyChanged(nameof(DaliDeviceTypeAndSubInfos)); }
        }

        public List<IDaliVirtualDevice> AssignedVirtualDevices
        {
            get { return m_liAssignedVirtualDevices; }
            set { m_liAssignedVirtualDevices = value ?? new List<IDaliVirtualDevice>(); UpdateAssignmentState(); }
        }

        public int CountAssignedVirtualDevices
        {
            get { return m_liAssignedVirtualDevices.Count; }
        }

        public bool IsAssigned
        {
            get { return (CountAssignedVirtualDevices > 0); }
        }

        public bool IsAssignedToDaliGroup
        {
            get { return m_liAssignedVirtualDevices.Exists(vd => vd is IDaliRealDeviceContainer || vd is IDaliGroup); }
        }

        public bool IsAssignedToDaliSingleDevice
        {
            get { return (GetAssignedSingleDevice() != null); }
        }

        public bool IsMultitype
        {
            get { return (m_liDaliDeviceTypeAndSubInfos.Count > 1); }
        }

        #endregion


        #region --- Constructors ---

        /// <summary>
        /// Defaults: short address 0, invalid long address and no device type.
        /// </summary>
        public DaliRealDevice()
            : this(string.Empty, uint.MaxValue, 0, DaliConst.nLONG_ADDRESS_INVALID, EnumDaliDeviceCommissioningState.dcsNotCommissioned, string.Empty, DaliConst.bETS_SHORT_ADDRESS_INVALID, new List<IDaliDeviceTypeAndSubInfo>())
        { }

        public DaliRealDevice(string _sName, uint _nInstanceNumber, byte _bShortAddress, uint _nLongAddress, EnumDaliDeviceCommissioningState _eCommissioningState,
            string _sAssignedName, byte _bAssignedShortAddress, List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
            : base(_nInstanceNumber, _sName, _bShortAddress, _nLongAddress, _eCommissioningState)
        {
            this.m_sAssignedName                = _sAssignedName ?? string.Empty;
            this.m_bAssignedShortAddress        = _bAssignedShortAddress;
            this.m_liDaliDeviceTypeAndSubInfos  = _liDaliDeviceTypeAndSubInfos ?? new List<IDaliDeviceTypeAndSubInfo>();
            this.m_liAssignedVirtualDevices     = new List<IDaliVirtualDevice>();
        }

        #endregion


        /// <summary>
        /// Adds the virtual device to the assigned ones (once). With _fUpdateCommissioningState the
        /// device then needs commissioning.
        /// </summary>
        public void AssignVirtualDevice(IDaliVirtualDevice _virtualDevice, bool _fUpdateCommissioningState = true)
        {
            if (_virtualDevice == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_virtualDevice")); }

            BeginUpdate();
            if (!m_liAssignedVirtualDevices.Contains(_virtualDevice))
            {
                m_liAssignedVirtualDevices.Add(_virtualDevice);
            }
            UpdateAssignmentState();
            if (_fUpdateCommissioningState)
            {
                this.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
            }
            EndUpdate();
        }

        /// <summary>
        /// Marks the device as commissioned once its configuration is in the gateway.
        /// </summary>
        public void Commission()
        {
            this.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioned;
        }

        public void DeAssignVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            if (_virtualDevice == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_virtualDevice")); }

            if (!m_liAssignedVirtualDevices.Remove(_virtualDevice))
            { return; }

            BeginUpdate();
            UpdateAssignmentState();
            this.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
            EndUpdate();
        }

        public void DeAssignAllVirtualDevices()
        {
            if (m_liAssignedVirtualDevices.Count == 0)
            { return; }

            BeginUpdate();
            m_liAssignedVirtualDevices.Clear();
            UpdateAssignmentState();
            this.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
            EndUpdate();
        }

        /// <summary>
        /// The first assigned single device, or null.
        /// </summary>
        public IDaliSingleDevice GetAssignedSingleDevice()
        {
            return m_liAssignedVirtualDevices.Find(vd => vd is IDaliSingleDevice) as IDaliSingleDevice;
        }

        /// <summary>
        /// Position of the device type in DaliDeviceTypeAndSubInfos, or -1 when the device does not
        /// have it.
        /// </summary>
        public int GetIndexOfDaliDeviceType(EnumDaliDeviceType _eDeviceType)
        {
            return m_liDaliDeviceTypeAndSubInfos.FindIndex(ts => ts.DaliDeviceType == _eDeviceType);
        }

        /// <summary>
        /// Sub information of the device type, or null when the device does not have it.
        /// </summary>
        public SubInformationOfDaliDeviceType GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType _eDeviceType)
        {
            int nIndex = GetIndexOfDaliDeviceType(_eDeviceType);
            return (nIndex < 0) ? null : m_liDaliDeviceTypeAndSubInfos[nIndex].SubInfo;
        }

        /// <summary>
        /// The short address of an assigned single device; else the assigned short address when one
        /// is set; else the short address found on the bus.
        /// </summary>
        public byte GetShortAddressForAssignment()
        {
            IDaliSingleDevice singleDevice = GetAssignedSingleDevice();
            if (singleDevice != null)
            { return singleDevice.ShortAddress; }

            if (m_bAssignedShortAddress != DaliConst.bETS_SHORT_ADDRESS_INVALID)
            { return m_bAssignedShortAddress; }

            return ShortAddress;
        }

        public bool HasDaliDeviceType(EnumDaliDeviceType _eDeviceType)
        {
            return (GetIndexOfDaliDeviceType(_eDeviceType) > -1);
        }

        /// <summary>
        /// A real device is assigned to virtual devices, never to another real device.
        /// </summary>
        public override void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice)
        {
            throw new System.InvalidOperationException("Incorrect function call. [A real device cannot be assigned to a real device]");
        }


        /// <summary>
        /// The device types in storage order, padded with Unused to 10 entries.
        /// </summary>
        public static List<EnumDaliDeviceType> CreateListDaliDeviceTypes(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
        {
            if (_liDaliDeviceTypeAndSubInfos == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDaliDeviceTypeAndSubInfos")); }

            List<EnumDaliDeviceType> liDaliDeviceTypes = new List<EnumDaliDeviceType>();

            foreach (IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo in _liDaliDeviceTypeAndSubInfos)
            {
                liDaliDeviceTypes.Add(daliDeviceTypeAndSubInfo.DaliDeviceType);
            }
            while (liDaliDeviceTypes.Count < bMAX_NO_DEVICE_TYPES)
            {
                liDaliDeviceTypes.Add(EnumDaliDeviceType.Unused);
            }
            return (liDaliDeviceTypes);
        }

        /// <summary>
        /// The sub information in the same order as CreateListDaliDeviceTypes, padded with empty
        /// sub information to 10 entries.
        /// </summary>
        public static List<SubInformationOfDaliDeviceType> CreateListSubInformationOfDaliDeviceTypes(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
        {
            if (_liDaliDeviceTypeAndSubInfos == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDaliDeviceTypeAndSubInfos")); }

            List<SubInformationOfDaliDeviceType> liSubInfos = new List<SubInformationOfDaliDeviceType>();

            foreach (IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo in _liDaliDeviceTypeAndSubInfos)
            {
                liSubInfos.Add(daliDeviceTypeAndSubInfo.SubInfo ?? new SubInformationOfDaliDeviceType());
            }
            while (liSubInfos.Count < bMAX_NO_DEVICE_TYPES)
            {
                liSubInfos.Add(new SubInformationOfDaliDeviceType());
            }
            return (liSubInfos);
        }

        /// <summary>
        /// Pairs each device type with the sub information at the same position; Unused entries are
        /// skipped. Returns null when the two lists differ in length, since then the pairs can't
        /// be told.
        /// </summary>
        public static List<IDaliDeviceTypeAndSubInfo> CreateListDaliDeviceTypeAndSubInfos(List<EnumDaliDeviceType> _liDaliDeviceTypes, List<SubInformationOfDaliDeviceType> _liSubInfos)
        {
            if (_liDaliDeviceTypes == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDaliDeviceTypes")); }

            if (_liSubInfos == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liSubInfos")); }

            if (_liDaliDeviceTypes.Count != _liSubInfos.Count)
            { return (null); }

            List<IDaliDeviceTypeAndSubInfo> liDaliDeviceTypeAndSubInfos = new List<IDaliDeviceTypeAndSubInfo>();

            for (int nIndex = 0; nIndex < _liDaliDeviceTypes.Count; nIndex++)
            {
                if (_liDaliDeviceTypes[nIndex] == EnumDaliDeviceType.Unused)
                { continue; }

                liDaliDeviceTypeAndSubInfos.Add(new DaliDeviceTypeAndSubInfo(_liDaliDeviceTypes[nIndex], _liSubInfos[nIndex]));
            }
            return (liDaliDeviceTypeAndSubInfos);
        }


        #region --- Property-Changed-Event ---

        private void UpdateAssignmentState()
        {
            this.State = IsAssigned ? EnumDaliDeviceState.dsAssigned : EnumDaliDeviceState.dsNotAssigned;
        }

        private void SetAssignedName(string _sName)
        {
            if (m_sAssignedName == _sName)
            { return; }

            m_sAssignedName = _sName;
            NotifyPropertyChanged(nameof(AssignedName));
        }

        private void SetAssignedShortAddress(byte _bAssignedShortAddress)
        {
            if (m_bAssignedShortAddress == _bAssignedShortAddress)
            { return; }

            m_bAssignedShortAddress = _bAssignedShortAddress;
            NotifyPropertyChanged(nameof(AssignedShortAddress));
        }

        #endregion
    }
}
