// Stand-in for EtsMessageBox of the maker's ETS application library (Dratalix.CS.KnxEtsAppLibrary), which can't be
// had here. Nothing is shown: every call is recorded in ShownMessages and answered with the default button of the
// box (the first one: OK for an OK box, Yes for a Yes/No box), as if the user had pressed Enter.
using System.Collections.Generic;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;

namespace Dratalix.CS.KnxEtsAppLibrary
{
    /// <summary>
    /// One recorded call of <see cref="EtsMessageBox.Show"/>.
    /// </summary>
    public class EtsMessageBoxMessage
    {
        public string Text { get; }
        public string Caption { get; }
        public string ProductName { get; }
        public MessageBoxButton Button { get; }
        public MessageBoxImage Image { get; }
        public MessageBoxResult Result { get; }

        public EtsMessageBoxMessage(string _sText, string _sCaption, string _sProductName,
                                    MessageBoxButton _eButton, MessageBoxImage _eImage, MessageBoxResult _eResult)
        {
            Text        = _sText;
            Caption     = _sCaption;
            ProductName = _sProductName;
            Button      = _eButton;
            Image       = _eImage;
            Result      = _eResult;
        }
    }

    public static class EtsMessageBox
    {
        private static readonly List<EtsMessageBoxMessage> m_lstShownMessages = new List<EtsMessageBoxMessage>();

        /// <summary>
        /// Every message shown so far, oldest first.
        /// </summary>
        public static IReadOnlyList<EtsMessageBoxMessage> ShownMessages
        {
            get
            {
                lock (m_lstShownMessages)
                {
                    return m_lstShownMessages.ToArray();
                }
            }
        }

        public static MessageBoxResult Show(string _sText, string _sCaption, string _sProductName,
                                            MessageBoxButton _eButton, MessageBoxImage _eImage)
        {
            MessageBoxResult eResult = (_eButton == MessageBoxButton.YesNo) ? MessageBoxResult.Yes : MessageBoxResult.OK;

            lock (m_lstShownMessages)
            {
                m_lstShownMessages.Add(new EtsMessageBoxMessage(_sText, _sCaption, _sProductName, _eButton, _eImage, eResult));
            }

            return eResult;
        }
    }
}
