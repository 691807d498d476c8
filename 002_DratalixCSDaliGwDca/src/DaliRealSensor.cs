using System.Collections.Generic;


namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// A physical sensor with short and long address and up to 32 instances, each linked back to
    /// this sensor when added.
    /// </summary>
    public class DaliRealSensor
        : DaliBaseSensor, IDaliRealSensor
    {
        /// <summary>
        /// Instance numbers are expected in 1..32; the list builders below use them as one-based
        /// positions in a 32-entry list.
        /// </summary>
        public const byte bMAX_NO_SENSOR_INSTANCES              = 32;

        private byte m_bShortAddress;
        private uint m_nLongAddress;
        private string m_sAssignedName                          = string.Empty;
        private List<IDaliRealSensorInstance> m_liDaliRealSensorInstances;


        #region --- Property ---

        /// <summary>
        /// Gets/Sets the short address.
        /// </summary>
        public byte ShortAddress
        {
            get { return m_bShortAddress; }
            set { SetShortAddress(value); }
        }

        /// <summary>
        /// Gets/Sets the long address.
        /// </summary>
        public uint LongAddress
        {
            get { return m_nLongAddress; }
            set { SetLongAddress(value); }
        }

        /// <summary>
        /// Gets/Sets the assigned name.
        /// </summary>
        public string AssignedName
        {
            get { return m_sAssignedName; }
            set { SetAssignedName(value); }
        }

        /// <summary>
        /// Returns the list of 'DaliRealSensorInstance'.
        /// </summary>
        public List<IDaliRealSensorInstance> SensorInstances
        { get { return (m_liDaliRealSensorInstances); } }

        /// <summary>
        /// Returns true if one of the sensor instances is assigned.
        /// </summary>
        public bool HasAssignedRealSensorInstance
        {
            get { return (GetNumberOfAssignedSensorInstances() > 0); }
        }

        #endregion


        #region --- Constructors ---

        /// <summary>
        /// Defaults: short address 0 and long address 0xFFFFFF.
        /// </summary>
        public DaliRealSensor()
            : this(uint.MaxValue, string.Empty, string.Empty, 0, 0xFFFFFF, false)
        { }

        public DaliRealSensor(uint _nInstanceNumber, string _sName, string _sAssignedName, byte _bShortAddress, uint _nLongAddress, bool _fIsSelected)
            : base(_nInstanceNumber, _sName, EnumDaliSensorAssignmentState.dasNotAssigned, _fIsSelected)
        {
            this.m_bShortAddress = _bShortAddress;
            this.m_nLongAddress  = _nLongAddress;
            this.m_sAssignedName = _sAssignedName;

            this.m_liDaliRealSensorInstances = new List<IDaliRealSensorInstance>();
        }

        #endregion


        /// <summary>
        /// Adds the specified 'DaliRealSensorInstance' to the list of 'DaliRealSensorInstance'.
        /// </summary>
        /// <param name="_daliRealSensorInstance"></param>
        /// <returns></returns>
        public bool AddSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
        {
            if (_daliRealSensorInstance == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance")); }
            // Adding fails with false once 32 instances are held; instance numbers are not checked
            // for duplicates.
            if (m_liDaliRealSensorInstances.Count == bMAX_NO_SENSOR_INSTANCES)
            { return (false); }

            // The back reference is set before the instance is stored, so every held instance
            // points to this sensor.
            _daliRealSensorInstance.DaliRealSensor = this;
            m_liDaliRealSensorInstances.Add(_daliRealSensorInstance);
            return (true);
        }

        public IDaliRealSensorInstance GetDaliRealSensorInstance(uint _nInstanceNumber)
        {
            IDaliRealSensorInstance daliRealSensorInstance = null;

            foreach (IDaliRealSensorInstance realSensorInstance in this.SensorInstances)
            {
                // Returns the first instance with the number, or null if none matches.
                if (realSensorInstance.InstanceNumber == _nInstanceNumber)
                {
                    daliRealSensorInstance = realSensorInstance;
                    break;
                }
            }
            return (daliRealSensorInstance);
        }


        public void UpdateAssignmentState()
        {
            // Only assigned instances whose type is supported are compared; e.g. 2 assigned of 3
            // supported gives partially assigned, 3 of 3 gives assigned.
            int iNoAssigned = this.SensorInstances.FindAll(i => (i.IsAssigned == true) && (i.HasSupportedType == true)).Count;
            int iNoSupported = GetNumberOfSupportedSensorInstances();

            EnumDaliSensorAssignmentState eAssigneState = EnumDaliSensorAssignmentState.dasAssigned;
            if (iNoAssigned == 0)
            { eAssigneState = EnumDaliSensorAssignmentState.dasNotAssigned; }
            else if (iNoAssigned < iNoSupported)
            { eAssigneState = EnumDaliSensorAssignmentState.dasPartiallyAssigned; }

            this.AssignmentState = eAssigneState;
        }


        public static List<EnumDaliSensorInstanceType> CreateListDaliSensorInstanceTypes(IDaliRealSensor _daliRealSensor)
        {
            if (_daliRealSensor == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensor")); }

            List<EnumDaliSensorInstanceType> liEnumDaliSensorInstanceTypes = new List<EnumDaliSensorInstanceType>();

            // Every position starts as itUnused, so instances that are not present appear as
            // unused.
            for (uint n = 1; n <= DaliRealSensor.bMAX_NO_SENSOR_INSTANCES; n++)
            {
                EnumDaliSensorInstanceType eType = EnumDaliSensorInstanceType.itUnused;
                liEnumDaliSensorInstanceTypes.Add(eType);
            }

            foreach (IDaliRealSensorInstance realSensorInstance in _daliRealSensor.SensorInstances)
            {
                // Instance number n is written at index n-1; a number of 0 or above 32 throws
                // ArgumentOutOfRangeException, and for duplicates the later instance wins.
                int iPos = (int)(realSensorInstance.InstanceNumber) - 1;
                EnumDaliSensorInstanceType eType = realSensorInstance.Type;
                liEnumDaliSensorInstanceTypes[iPos] = eType;
            }
            return (liEnumDaliSensorInstanceTypes);
        }

        public static List<SubInformationOfDaliSensorInstanceType> CreateListSubInformationOfDaliSensorInstanceTypes(IDaliRealSensor _daliRealSensor)
        {
            if (_daliRealSensor == null)
            { throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensor")); }

            List<SubInformationOfDaliSensorInstanceType> liEnumDaliSensorInstanceTypes = new List<SubInformationOfDaliSensorInstanceType>();

            // Each position starts with a fresh default sub-information value.
            for (uint n = 1; n <= DaliRealSensor.bMAX_NO_SENSOR_INSTANCES; n++)
            {
                SubInformationOfDaliSensorInstanceType eType = new SubInformationOfDaliSensorInstanceType();
                liEnumDaliSensorInstanceTypes.Add(eType);
            }

            foreach (IDaliRealSensorInstance realSensorInstance in _daliRealSensor.SensorInstances)
            {
                // Same one-based mapping as the type list, so both lists line up by position.
                int iPos = (int)(realSensorInstance.InstanceNumber) - 1;
                SubInformationOfDaliSensorInstanceType eType = realSensorInstance.SubInformation;
                liEnumDaliSensorInstanceTypes[iPos] = eType;
            }
            return (liEnumDaliSensorInstanceTypes);
        }

        private int GetNumberOfAssignedSensorInstances()
        {
            int iCount = 0;

            foreach (IDaliRealSensorInstance realSensorInstance in this.SensorInstances)
            {
                if (realSensorInstance.IsAssigned == true)
                { ++iCount; }
            }
            return (iCount);
        }

        private int GetNumberOfSupportedSensorInstances()
        {
            int iCount = 0;

            foreach (IDaliRealSensorInstance realSensorInstance in this.SensorInstances)
            {
                if (realSensorInstance.HasSupportedType == true)
                { ++iCount; }
            }
            return (iCount);
        }


        #region --- Property-Changed-Event ---

        private void SetAssignedName(string _sName)
        {
            if (m_sAssignedName == _sName)
            { return; }

            m_sAssignedName = _sName;
            NotifyPropertyChanged(nameof(AssignedName));
        }

        private void SetLongAddress(uint _nLongAddress)
        {
            if (m_nLongAddress == _nLongAddress)
            { return; }

            m_nLongAddress = _nLongAddress;
            NotifyPropertyChanged(nameof(LongAddress));
        }

        private void SetShortAddress(byte _bShortAddress)
        {
            if (m_bShortAddress == _bShortAddress)
            { return; }

            m_bShortAddress = _bShortAddress;
            NotifyPropertyChanged(nameof(ShortAddress));
        }

        #endregion
    }
}
