namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Base of the virtual devices (groups, single devices and the containers of a group): the
    /// devices that real devices are assigned to. State follows IsAssigned; a change of an
    /// assignment makes commissioning of the device required.
    /// </summary>
    public abstract class DaliVirtualDevice
        : DaliBaseDevice, IDaliVirtualDevice
    {
        private readonly EnumDaliDeviceCategory m_eDaliDeviceCategory;

        public EnumDaliDeviceCategory DaliDeviceCategory
        { get { return m_eDaliDeviceCategory; } }

        /// <summary>
        /// True when at least one real device is assigned.
        /// </summary>
        public abstract bool IsAssigned { get; }

        //########################################################
        //  Constructors

        public DaliVirtualDevice(EnumDaliDeviceCategory _eDaliDeviceCategory, uint _nInstanceNumber, string _sName, byte _bShortAddress, EnumDaliDeviceCommissioningState _eCommissioningState)
            : base(_nInstanceNumber, _sName, _bShortAddress, DaliConst.nLONG_ADDRESS_INVALID, _eCommissioningState)
        {
            m_eDaliDeviceCategory = _eDaliDeviceCategory;
        }

        /// <summary>
        /// Marks the device as commissioned once its configuration is in the gateway.
        /// </summary>
        public void Commission()
        {
            this.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioned;
        }

        /// <summary>
        /// Sets State from IsAssigned and, when the assignment changed, makes commissioning
        /// required.
        /// </summary>
        protected void UpdateAssignmentState(bool _fAssignmentChanged)
        {
            BeginUpdate();
            this.State = IsAssigned ? EnumDaliDeviceState.dsAssigned : EnumDaliDeviceState.dsNotAssigned;
            if (_fAssignmentChanged)
            {
                this.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
            }
            EndUpdate();
        }
    }
}
