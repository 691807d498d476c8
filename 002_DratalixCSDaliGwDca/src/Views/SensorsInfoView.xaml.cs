using System;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Интерактивная логика для SensorsInfoView.xaml
    /// </summary>
    public partial class SensorsInfoView : UserControl
    {
        #region - Properties -

        private ILogger m_log;

        #endregion - Properties -

        #region - DelegatesAndEvents -

        public event EventHandler<RoutedEventArgs> InfoActionCalled;

        #endregion - DelegatesAndEvents -

        #region - Constructor / Initializing -

        public SensorsInfoView()
        {
            this.InitializeComponent();
            this.InitControls();
        }

        /// <summary>
        /// Init may be called again to replace the logger and both texts. A null text simply clears
        /// the label or button content.
        /// </summary>
        public void Init(ILogger _log, String _sHintInfoText, String _sInfoActionText)
        {
            this.m_log = _log;

            this.SetHintInfoText(_sHintInfoText);
            this.SetInfoActionText(_sInfoActionText);
        }

        #endregion - Constructor / Initializing -

        #region - EventHandling -

        /// <summary>
        /// Controls initialisieren
        /// </summary>
        private void InitControls()
        {
            // EventHandler registrieren
            this.RegisterEventHandler();
        }

        /// <summary>
        /// EventHandler registrieren
        /// </summary>
        private void RegisterEventHandler()
        {
            // Removing first keeps the click handler attached at most once, so a repeated
            // registration never fires InfoActionCalled twice per click. The removal matches
            // because delegates to the same instance method compare equal.
            this.UnregisterEventHandler();

            this.btnInfoAction.Click += new RoutedEventHandler(this.OnBtnInfoAction_Click);
        }

        /// <summary>
        /// EventHandler de-registrieren
        /// </summary>
        private void UnregisterEventHandler()
        {
            this.btnInfoAction.Click -= new RoutedEventHandler(this.OnBtnInfoAction_Click);
        }

        private void OnBtnInfoAction_Click(object sender, RoutedEventArgs e)
        {
            // The button's RoutedEventArgs are passed on unchanged, but the sender becomes this
            // panel rather than the button.
            this.FireEventInfoActionCalled(e);
        }

        #endregion - EventHandling -

        #region - PublicMethods -

        public void Hide()
        {
            // Hidden keeps the panel's layout space, unlike HideBtnInfoAction, which collapses the
            // button so its row shrinks.
            this.Visibility = Visibility.Hidden;
        }

        public void SetInfoActionText(String _sInfoActionText)
        {
            this.btnInfoAction.Content = _sInfoActionText;
        }

        public void SetHintInfoText(String _sHintInfoText)
        {
            this.lbHintInfo.Text = _sHintInfoText;
        }

        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }

        public Visibility GetVisibility()
        {
            return this.Visibility;
        }

        public void Enabled(Boolean _fIsEnabled)
        {
            // Disabling the whole control also disables the button, whatever EnableBtnInfoAction
            // last set. The button's own flag only takes effect while the panel is enabled.
            this.IsEnabled = _fIsEnabled;
        }

        public void Enable()
        {
            this.Enabled(true);
        }

        public void Disable()
        {
            this.Enabled(false);
        }

        public void EnableBtnInfoAction()
        {
            this.btnInfoAction.IsEnabled = true;
        }

        public void DisableBtnInfoAction()
        {
            this.btnInfoAction.IsEnabled = false;
        }

        public void ShowBtnInfoAction()
        {
            this.btnInfoAction.Visibility = Visibility.Visible;
        }

        public void HideBtnInfoAction()
        {
            this.btnInfoAction.Visibility = Visibility.Collapsed;
        }

        public void SetImageToError()
        {
            // FindResource throws if the key is not found in any reachable resource dictionary. If
            // the resource is not a Viewbox, the "as" cast yields null and the icon area is left
            // empty.
            this.ccImgInfo.Content = FindResource("ImgFailure") as Viewbox;
        }

        public void SetImageToInfo()
        {
            this.ccImgInfo.Content = FindResource("ImgInfo") as Viewbox;
        }

        public void SetImageToReady()
        {
            this.ccImgInfo.Content = FindResource("ImgOK") as Viewbox;
        }

        public void SetImageToWarningRed()
        {
            this.ccImgInfo.Content = FindResource("ImgWarningRed") as Viewbox;
        }

        public void SetImageToWarningYellow()
        {
            this.ccImgInfo.Content = FindResource("ImgWarningYellow") as Viewbox;
        }

        #endregion - PublicMethods -

        #region - Helper -

        /// <summary>
        /// feuert das Control spezifische Event Info Action
        /// </summary>
        /// <param name="_eventArgs"></param>
        private void FireEventInfoActionCalled(RoutedEventArgs _eventArgs)
        {
            // The event is raised only if a listener is attached; with none, clicks are dropped.
            InfoActionCalled?.Invoke(this, _eventArgs);
        }

        #endregion - Helper -
    }
}
