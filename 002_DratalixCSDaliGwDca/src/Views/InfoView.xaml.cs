using System;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for InfoView.xaml
    /// </summary>
    public partial class InfoView : UserControl
    {
        /// <summary>
        /// Only stored by Init; nothing in this class reads it, so Init may be skipped without
        /// changing behaviour here.
        /// </summary>
        private ILogger m_log;

        /// <summary>
        /// Raised with the button's own RoutedEventArgs, so subscribers see the original click's
        /// source and handled state.
        /// </summary>
        public event EventHandler<RoutedEventArgs>  InfoActionCalled;


        public InfoView()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because the handlers attach to btnInfoAction, which
            // is null until the XAML is loaded.
            this.InitControls();
        }

        public void Init(
            ILogger _log,
            string _sHintInfoText,
            string _sInfoActionText)
        {
            this.m_log = _log;

            this.SetHintInfoText(_sHintInfoText);
            this.SetInfoActionText(_sInfoActionText);
        }

        private void InitControls()
        {
            this.RegisterEventHandler();
        }

        private void RegisterEventHandler()
        {
            // Removing first keeps a repeated call from adding a second handler, so one click
            // never raises InfoActionCalled twice.
            this.UnregisterEventHandler();

            btnInfoAction.Click += OnBtnInfoAction_Click;
        }

        private void UnregisterEventHandler()
        {
            btnInfoAction.Click -= OnBtnInfoAction_Click;
        }

        private void OnBtnInfoAction_Click(object sender, RoutedEventArgs e)
        {
            this.FireEventInfoActionCalled(e);
        }

        public void Hide()
        {
            this.Visibility = Visibility.Hidden;
        }

        public void SetInfoActionText(string _sInfoActionText)
        {
            btnInfoAction.Content = _sInfoActionText;
        }

        public void SetHintInfoText(string _sHintInfoText)
        {
            lbHintInfo.Text = _sHintInfoText;
        }

        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }

        public Visibility GetVisibility()
        {
            return this.Visibility;
        }

        public void Enabled(bool _fIsEnabled)
        {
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
            btnInfoAction.IsEnabled = true;
        }

        public void DisableBtnInfoAction()
        {
            btnInfoAction.IsEnabled = false;
        }

        public void ShowBtnInfoAction()
        {
            btnInfoAction.Visibility = Visibility.Visible;
        }

        public void HideBtnInfoAction()
        {
            // Hidden keeps the button's row space, so the hint text does not shift when the button
            // disappears.
            btnInfoAction.Visibility = Visibility.Hidden;
        }

        public void SetImageToError()
        {
            // Resolved through the resource lookup chain; if the key is missing FindResource
            // throws, and a non-Viewbox resource leaves the image empty.
            ccImgInfo.Content = (this.FindResource("ImgFailure") as Viewbox);
        }

        public void SetImageToInfo()
        {
            ccImgInfo.Content = (this.FindResource("ImgInfo") as Viewbox);
        }

        public void SetImageToReady()
        {
            ccImgInfo.Content = (this.FindResource("ImgOK") as Viewbox);
        }

        public void SetImageToWarningRed()
        {
            ccImgInfo.Content = (this.FindResource("ImgWarningRed") as Viewbox);
        }

        public void SetImageToWarningYellow()
        {
            ccImgInfo.Content = (this.FindResource("ImgWarningYellow") as Viewbox);
        }

        private void FireEventInfoActionCalled(RoutedEventArgs _eventArgs)
        {
            this.InfoActionCalled?.Invoke(this, _eventArgs);
        }
    }
}
