using System;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{

    /// <summary>
    /// Base of the sensor models; identity is a GUID created per instance, so two sensors with
    /// equal data are still different sensors.
    /// </summary>
    public abstract class DaliBaseSensor
        : ModifyableTransaction, IDaliBaseSensor
    {
        protected Guid m_gID                                    = Guid.Empty;
        private uint m_nInstanceNumber;
        private string m_sName                                  = string.Empty;
        private EnumDaliSensorAssignmentState m_eAssignmentState = EnumDaliSensorAssignmentState.dasNotAssigned;
        private bool m_fIsSelected;


        public Guid ID
        { get { return m_gID; } }

        public uint InstanceNumber
        {
            get { return m_nInstanceNumber; }
            set { SetInstanceNumber(value); }
        }

        public string Name
        {
            get { return m_sName; }
            set { SetName(value); }
        }

        public EnumDaliSensorAssignmentState AssignmentState
        {
            get { return m_eAssignmentState; }
            set { SetAssignmentState(value); }
        }

        public bool IsSelected
        {
            get { return m_fIsSelected; }
            set { SetIsSelected(value); }
        }

        //########################################################
        //  Constructors

        public DaliBaseSensor()
            : this(uint.MaxValue, string.Empty, EnumDaliSensorAssignmentState.dasNotAssigned, false)
        { }

        public DaliBaseSensor(uint _nInstanceNumber, string _sName, EnumDaliSensorAssignmentState _eAssignmentState, bool _fIsSelected)
        {
            m_gID                   = Guid.NewGuid();
            m_nInstanceNumber       = _nInstanceNumber;
            m_sName                 = _sName;
            m_eAssignmentState      = _eAssignmentState;
            m_fIsSelected           = _fIsSelected;
        }

        public int CompareTo(IDaliBaseSensor _baseSensor)
        {
            if (_baseSensor == null)
            { return 1; }
            // The argument is compared with this, not this with the argument, so the sort order is
            // reversed by ID; null sorts first.
            return _baseSensor.ID.CompareTo(this.ID);
        }

        /// <summary>
        /// Equality is by ID only, whereas GetHashCode below is the base object hash, so two equal
        /// sensors need not share a hash code.
        /// </summary>
        public override bool Equals(object _baseSensor)
        {
            DaliBaseSensor daliBaseSensor = _baseSensor as DaliBaseSensor;

            return (daliBaseSensor != null &&
                    this.ID.Equals(daliBaseSensor.ID));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A null filter matches any value; both given filters must match for true.
        /// </summary>
        public bool IsMatch(bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
        {
            bool fRet = true;

            bool fValue = IsSelected;
            if (_fnIsSelected != null && (bool)_fnIsSelected != fValue)
            { fRet = false; }

            if (_enState != null && (EnumDaliSensorAssignmentState)_enState != this.m_eAssignmentState)
            { fRet = false; }

            return (fRet);
        }

        public void ResetAssignmentState()
        { this.AssignmentState = EnumDaliSensorAssignmentState.dasNotAssigned; }

        private void SetAssignmentState(EnumDaliSensorAssignmentState _eState)
        {
            if (m_eAssignmentState == _eState)
            { return; }

            m_eAssignmentState = _eState;
            NotifyPropertyChanged(nameof(AssignmentState));
        }

        private void SetInstanceNumber(uint _nInstanceNumber)
        {
            if (m_nInstanceNumber == _nInstanceNumber)
            { return; }

            m_nInstanceNumber = _nInstanceNumber;
            NotifyPropertyChanged(nameof(InstanceNumber));
        }

        /// <summary>
        /// Unlike the other setters, a change of selection raises no PropertyChanged notification.
        /// </summary>
        private void SetIsSelected(bool _fIsSelected)
        {
            if (m_fIsSelected == _fIsSelected)
            { return; }

            this.m_fIsSelected = _fIsSelected;
        }

        private void SetName(string _sName)
        {
            if (m_sName == _sName)
            { return; }

            m_sName = _sName;
            NotifyPropertyChanged(nameof(Name));
        }
    } //  class DaliBaseSensor
} //  namespace Dratalix.CS.DaliGwDca
