/*
 * Holds the display state of one tree node header in private fields behind properties. Each setter
 * goes through SetValue, which stores the value and raises PropertyChanged with that property's
 * name only when the value really differs. The constructor fills the fields directly, so creating
 * a node raises no events, and Tag stays fixed from then on. IsEditModeActiveNodeText depends on
 * IsEditableNodeText, so the editable flag must be true before edit mode can be switched on.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// Data of one TreeListViewItem header. Every property raises PropertyChanged when its value
    /// changes, so the header display follows and the owner learns of a rename through NodeText.
    /// </summary>
    public class CustomTreeViewItemObject : ICustomTreeViewItemObject, INotifyPropertyChanged
    {
        #region Fields

        private string m_sOptionalNumber;
        private ImageSource m_imgNodeImage;
        private bool m_fNodeImageDoBlink;
        private string m_sNodeText;
        private bool m_fIsEditableNodeText;
        private bool m_fIsEditModeActiveNodeText;
        private string m_sOptionalNodeText;
        private string m_sOptionalText1;
        private string m_sOptionalText2;
        private string m_sOptionalText2ToolTip;
        private Viewbox m_vbOptionalViewbox;
        private bool m_fOptionalViewboxDoRotate;
        /// <summary>
        /// Readonly with no setter, so Tag is only set by the constructor and never raises
        /// PropertyChanged.
        /// </summary>
        private readonly object m_oTag;

        #endregion Fields

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        public string OptionalNumber
        {
            get { return m_sOptionalNumber; }
            set { SetValue(ref m_sOptionalNumber, value); }
        }

        public ImageSource NodeImage
        {
            get { return m_imgNodeImage; }
            set { SetValue(ref m_imgNodeImage, value); }
        }

        public bool NodeImageDoBlink
        {
            get { return m_fNodeImageDoBlink; }
            set { SetValue(ref m_fNodeImageDoBlink, value); }
        }

        public string NodeText
        {
            get { return m_sNodeText; }
            set { SetValue(ref m_sNodeText, value); }
        }

        public bool IsEditableNodeText
        {
            get { return m_fIsEditableNodeText; }
            set { SetValue(ref m_fIsEditableNodeText, value); }
        }

        /// <summary>
        /// True while the node text is edited in place; only honoured for an editable node text.
        /// </summary>
        public bool IsEditModeActiveNodeText
        {
            get { return m_fIsEditModeActiveNodeText; }
            // The stored value is value AND the editable flag. Example: with IsEditableNodeText
            // false, setting true stores false, and if the flag was already false no event is
            // raised. Clearing IsEditableNodeText later leaves this flag as it is.
            set { SetValue(ref m_fIsEditModeActiveNodeText, value && m_fIsEditableNodeText); }
        }

        /// <summary>
        /// Text shown right after the node text.
        /// </summary>
        public string OptionalNodeText
        {
            get { return m_sOptionalNodeText; }
            set { SetValue(ref m_sOptionalNodeText, value); }
        }

        public string OptionalText1
        {
            get { return m_sOptionalText1; }
            set { SetValue(ref m_sOptionalText1, value); }
        }

        public string OptionalText2
        {
            get { return m_sOptionalText2; }
            set { SetValue(ref m_sOptionalText2, value); }
        }

        public string OptionalText2ToolTip
        {
            get { return m_sOptionalText2ToolTip; }
            set { SetValue(ref m_sOptionalText2ToolTip, value); }
        }

        public Viewbox OptionalViewbox
        {
            get { return m_vbOptionalViewbox; }
            set { SetValue(ref m_vbOptionalViewbox, value); }
        }

        public bool OptionalViewboxDoRotate
        {
            get { return m_fOptionalViewboxDoRotate; }
            set { SetValue(ref m_fOptionalViewboxDoRotate, value); }
        }

        public object Tag
        {
            get { return m_oTag; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Writes the fields instead of the properties, so no PropertyChanged fires during
        /// construction and the edit mode flag starts false without the editable check.
        /// </summary>
        public CustomTreeViewItemObject(string _sOptionalNumber, ImageSource _imgNodeImage, bool _fNodeImageDoBlink,
                                        string _sNodeText, bool _fIsEditableNodeText,
                                        string _sOptionalNodeText, string _sOptionalText1, string _sOptionalText2, string _sOptionalText2ToolTip,
                                        Viewbox _vbOptionalViewbox, bool _fOptionalViewboxDoRotate,
                                        object _oTag)
        {
            m_sOptionalNumber = _sOptionalNumber;
            m_imgNodeImage = _imgNodeImage;
            m_fNodeImageDoBlink = _fNodeImageDoBlink;
            m_sNodeText = _sNodeText;
            m_fIsEditableNodeText = _fIsEditableNodeText;
            m_sOptionalNodeText = _sOptionalNodeText;
            m_sOptionalText1 = _sOptionalText1;
            m_sOptionalText2 = _sOptionalText2;
            m_sOptionalText2ToolTip = _sOptionalText2ToolTip;
            m_vbOptionalViewbox = _vbOptionalViewbox;
            m_fOptionalViewboxDoRotate = _fOptionalViewboxDoRotate;
            m_oTag = _oTag;
        }

        #endregion Constructor

        /// <summary>
        /// The property name comes from CallerMemberName, so this helper gives the right name only
        /// when called directly from a property setter. Example: NodeText going from "A" to "B"
        /// raises PropertyChanged("NodeText"), while setting "B" again raises nothing.
        /// </summary>
        private void SetValue<T>(ref T _field, T _value, [CallerMemberName] string _sPropertyName = null)
        {
            // object.Equals compares strings and boxed bools by value, and images and viewboxes
            // through their own Equals. Two nulls count as equal, so setting null over null raises
            // no event.
            if (Equals(_field, _value))
                return;

            _field = _value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
