using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Information about one device: selection, state, hardware type and the interface objects
    /// read from it.
    /// </summary>
    public class CSDeviceInfo : IDeviceInfo
    {
        private bool m_fIsSelected;
        private bool m_fError;
        private byte[] m_baHardwareType;
        private uint m_nPriority;
        private EnumDeviceState m_eState;
        private readonly List<IInterfaceObject> m_liInterfaceObjects;

        public bool IsSelected
        {
            get { return m_fIsSelected; }
            set { m_fIsSelected = value; }
        }

        public bool Error
        {
            get { return m_fError; }
            set { m_fError = value; }
        }

        /// <summary>
        /// The 6 bytes of the hardware type, most significant first.
        /// </summary>
        public byte[] HardwareType
        {
            get { return m_baHardwareType; }
            set { m_baHardwareType = value; }
        }

        public ulong HardwareTypeAsLong
        {
            get { return CSHelper.ToUInt64(m_baHardwareType, false); }
        }

        public uint Priority
        {
            get { return m_nPriority; }
            set { m_nPriority = value; }
        }

        public List<IInterfaceObject> InterfaceObjects
        {
            get { return m_liInterfaceObjects; }
        }

        public EnumDeviceState State
        {
            get { return m_eState; }
            set { m_eState = value; }
        }

        /// <summary>
        /// Not selected, no error, hardware type all zero, state unknown and no interface objects.
        /// </summary>
        public CSDeviceInfo()
        {
            m_fIsSelected = false;
            m_fError = false;
            m_baHardwareType = new byte[6];
            m_nPriority = 0;
            m_eState = EnumDeviceState.dsUnknown;
            m_liInterfaceObjects = new List<IInterfaceObject>();
        }

        protected void AddInterfaceObject(IInterfaceObject _interfaceObject)
        {
            m_liInterfaceObjects.Add(_interfaceObject);
        }

        public void AddInterfaceObjectDevice(IInterfaceObjectDevice _interfaceObject)
        {
            AddInterfaceObject(_interfaceObject);
        }

        public void ClearInterfaceObjects()
        {
            m_liInterfaceObjects.Clear();
        }

        /// <summary>
        /// Returns the first device object added, or null when there is none or the cancel
        /// function returned true before it was reached.
        /// </summary>
        public IInterfaceObjectDevice GetInterfaceObjectDevice(Func<bool> _fncDoCancel)
        {
            IInterfaceObjectDevice tInterfaceObject = null;

            foreach (IInterfaceObject tIf in m_liInterfaceObjects)
            {
                if (_fncDoCancel != null && _fncDoCancel())
                {
                    break;
                }

                if (tIf is IInterfaceObjectDevice)
                {
                    tInterfaceObject = (IInterfaceObjectDevice)tIf;
                    break;
                }
            }

            return tInterfaceObject;
        }

        public bool HasInterfaceObjects()
        {
            return m_liInterfaceObjects.Count > 0;
        }

        /// <summary>
        /// The selection must equal _fnIsSelected, and the state must share at least one flag with
        /// _enStates; a null argument matches any value.
        /// </summary>
        public bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            bool fIsMatch = true;

            if (_fnIsSelected.HasValue && _fnIsSelected.Value != m_fIsSelected)
            {
                fIsMatch = false;
            }

            if (_enStates.HasValue && (m_eState & _enStates.Value) == 0)
            {
                fIsMatch = false;
            }

            return fIsMatch;
        }
    }
}
