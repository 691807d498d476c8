using System;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{

    /// <summary>
    /// Base of the device models (real devices, groups, single devices, containers); identity is a
    /// GUID created per instance, so two devices with equal data are still different devices.
    /// </summary>
    public abstract class DaliBaseDevice
        : ModifyableTransaction, IDaliBaseDevice
    {
        protected Guid m_gID                                            = Guid.Empty;
        private string m_sName                                          = string.Empty;
        private bool m_fError;
        private uint m_nInstanceNumber;
        private byte m_bShortAddress;
        private uint m_nLongAddress;
        private EnumDaliDeviceState m_eState                            = EnumDaliDeviceState.dsNotAssigned;
        private EnumDaliDeviceCommissioningState m_eCommissioningState  = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
        private bool m_fIsSelected;


        public Guid ID
        { get { return m_gID; } }

        /// <summary>
        /// Virtual, so a container can show the name of the real device it holds.
        /// </summary>
        public virtual string Name
        {
            get { return m_sName; }
            set { SetName(value); }
        }

        public bool Error
        {
            get { return m_fError; }
            set { SetError(value); }
        }

        public uint InstanceNumber
        {
            get { return m_nInstanceNumber; }
            set { SetInstanceNumber(value); }
        }

        public byte ShortAddress
        {
            get { return m_bShortAddress; }
            set { SetShortAddress(value); }
        }

        public uint LongAddress
        {
            get { return m_nLongAddress; }
            set { SetLongAddress(value); }
        }

        public EnumDaliDeviceState State
        {
            get { return m_eState; }
            set { SetState(value); }
        }

        public EnumDaliDeviceCommissioningState CommissioningState
        {
            get { return m_eCommissioningState; }
            set { SetCommissioningState(value); }
        }

        public bool IsSelected
        {
            get { return m_fIsSelected; }
            set { SetIsSelected(value); }
        }

        //########################################################
        //  Constructors

        public DaliBaseDevice()
            : this(uint.MaxValue, string.Empty, 0, DaliConst.nLONG_ADDRESS_INVALID, EnumDaliDeviceCommissioningState.dcsNotCommissioned)
        { }

        public DaliBaseDevice(uint _nInstanceNumber, string _sName, byte _bShortAddress, uint _nLongAddress, EnumDaliDeviceCommissioningState _eCommissioningState)
        {
            m_gID                   = Guid.NewGuid();
            m_nInstanceNumber       = _nInstanceNumber;
            m_sName                 = _sName;
            m_bShortAddress         = _bShortAddress;
            m_nLongAddress          = _nLongAddress;
            m_eCommissioningState   = _eCommissioningState;
        }

        public int CompareTo(IDaliBaseDevice _baseDevice)
        {
            if (_baseDevice == null)
            { return 1; }
            // As for the sensors, the argument is compared with this, so the sort order is
            // reversed by ID.
            return _baseDevice.ID.CompareTo(this.ID);
        }

        /// <summary>
        /// Equality is by ID only.
        /// </summary>
        public override bool Equals(object _baseDevice)
        {
            DaliBaseDevice daliBaseDevice = _baseDevice as DaliBaseDevice;

            return (daliBaseDevice != null &&
                    this.ID.Equals(daliBaseDevice.ID));
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// A null filter matches any value; every given filter must match for true.
        /// </summary>
        public bool IsMatchDaliDevice(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            bool fRet = true;

            if (_fnIsSelected != null && (bool)_fnIsSelected != IsSelected)
            { fRet = false; }

            if (_enState != null && (EnumDaliDeviceState)_enState != State)
            { fRet = false; }

            if (_enCommissioningState != null && (EnumDaliDeviceCommissioningState)_enCommissioningState != CommissioningState)
            { fRet = false; }

            return (fRet);
        }

        /// <summary>
        /// Resets error, state and commissioning state; identity and addresses stay.
        /// </summary>
        public void ResetDaliDeviceState()
        {
            BeginUpdate();
            this.Error              = false;
            this.State              = EnumDaliDeviceState.dsNotAssigned;
            this.CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
            EndUpdate();
        }

        /// <summary>
        /// Assigns the given real device to this device in the way the device kind allows.
        /// </summary>
        public abstract void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice);

        private void SetName(string _sName)
        {
            if (m_sName == _sName)
            { return; }

            m_sName = _sName;
            NotifyPropertyChanged(nameof(Name));
        }

        private void SetError(bool _fError)
        {
            if (m_fError == _fError)
            { return; }

            m_fError = _fError;
            NotifyPropertyChanged(nameof(Error));
        }

        private void SetInstanceNumber(uint _nInstanceNumber)
        {
            if (m_nInstanceNumber == _nInstanceNumber)
            { return; }

            m_nInstanceNumber = _nInstanceNumber;
            NotifyPropertyChanged(nameof(InstanceNumber));
        }

        private void SetShortAddress(byte _bShortAddress)
        {
            if (m_bShortAddress == _bShortAddress)
            { return; }

            m_bShortAddress = _bShortAddress;
            NotifyPropertyChanged(nameof(ShortAddress));
        }

        private void SetLongAddress(uint _nLongAddress)
        {
            if (m_nLongAddress == _nLongAddress)
            { return; }

            m_nLongAddress = _nLongAddress;
            NotifyPropertyChanged(nameof(LongAddress));
        }

        private void SetState(EnumDaliDeviceState _eState)
        {
            if (m_eState == _eState)
            { return; }

            m_eState = _eState;
            NotifyPropertyChanged(nameof(State));
        }

        private void SetCommissioningState(EnumDaliDeviceCommissioningState _eCommissioningState)
        {
            if (m_eCommissioningState == _eCommissioningState)
            { return; }

            m_eCommissioningState = _eCommissioningState;
            NotifyPropertyChanged(nameof(CommissioningState));
        }

        /// <summary>
        /// As with the sensors, a change of selection raises no PropertyChanged notification.
        /// </summary>
        private void SetIsSelected(bool _fIsSelected)
        {
            if (m_fIsSelected == _fIsSelected)
            { return; }

            this.m_fIsSelected = _fIsSelected;
        }
    } //  class DaliBaseDevice
} //  namespace Dratalix.CS.DaliGwDca
