// Stand-in for ModifyableTransaction of the maker's MVVM library (Mvvm.Framework), which can't be had here.
// Base of model objects: NotifyPropertyChanged marks the object modified and raises PropertyChanged. Between
// BeginUpdate and the matching EndUpdate (calls may nest) the notifications are held back; the last EndUpdate
// raises each changed property once, in the order of its first change.
using System.Collections.Generic;
using System.ComponentModel;

namespace Mvvm.Framework
{
    public abstract class ModifyableTransaction : IModifyableTransaction, INotifyPropertyChanged
    {
        private bool m_fIsModified;
        private int m_nUpdateCount;
        private readonly List<string> m_lstPendingPropertyNames = new List<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True after a property change that has not been cleared by ClearModified.
        /// </summary>
        public bool IsModified
        {
            get { return m_fIsModified; }
        }

        public void ClearModified()
        {
            m_fIsModified = false;
        }

        public void BeginUpdate()
        {
            m_nUpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_nUpdateCount == 0)
            {
                return;
            }

            m_nUpdateCount--;
            if (m_nUpdateCount > 0)
            {
                return;
            }

            var lstPropertyNames = m_lstPendingPropertyNames.ToArray();
            m_lstPendingPropertyNames.Clear();
            foreach (var sPropertyName in lstPropertyNames)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }

        protected void NotifyPropertyChanged(string _sPropertyName)
        {
            m_fIsModified = true;

            if (m_nUpdateCount > 0)
            {
                if (!m_lstPendingPropertyNames.Contains(_sPropertyName))
                {
                    m_lstPendingPropertyNames.Add(_sPropertyName);
                }
                return;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
