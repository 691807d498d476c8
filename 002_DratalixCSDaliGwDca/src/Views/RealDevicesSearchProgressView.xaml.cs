using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for RealDevicesSearchProgressView.xaml
    /// </summary>
    public partial class RealDevicesSearchProgressView : UserControl
    {
        private ILogger m_log;
        /// <summary>
        /// Only stored by Init; nothing in this class reads it.
        /// </summary>
        private IEtsInfo m_etsInfo;

        public event EventHandler<RoutedEventArgs> BtnCloseClick;
        /// <summary>
        /// Raised after this view has already set the pending-cancel hint and disabled Cancel, so
        /// handlers see that state.
        /// </summary>
        public event EventHandler<RoutedEventArgs> BtnCancelClick;


        public RealDevicesSearchProgressView()
        {
            this.InitializeComponent();
            this.InitControls();
        }

        public void Init(ILogger _log, IEtsInfo _etsInfo)
        {
            this.m_log = _log;
            this.m_etsInfo = _etsInfo;
        }

        private void InitControls()
        {
            this.RegisterEventHandler();
        }

        private void RegisterEventHandler()
        {
            // Removing first keeps a repeated call from adding a second handler, so one click
            // never raises the events twice.
            this.UnregisterEventHandler();

            btnClose.Click += OnBtnClose_Click;
            btnCancel.Click += OnBtnCancel_Click;
        }

        private void UnregisterEventHandler()
        {
            btnClose.Click -= OnBtnClose_Click;
            btnCancel.Click -= OnBtnCancel_Click;
        }

        private void OnBtnClose_Click(object sender, RoutedEventArgs e)
        {
            FireEventBtnCloseClick(e);
        }

        private void OnBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The hint and the disabled button are set before the event so the user sees at once
            // that cancel is pending and cannot click again while the search winds down.
            this.SetHintText(Properties.Resources.sHintSearchDevicesPendingCancelation);
            this.DisableBtnCancel();

            FireEventBtnCancelClick(e);
        }

        public void Hide()
        {
            this.Visibility = Visibility.Hidden;
        }

        public void HideInfoBlockDontClose()
        {
            ccInfoBlockDontClose.Visibility = Visibility.Hidden;
        }

        public void SetHintText(string _sHintText)
        {
            lbHintDevicesSearchProgress.Text = _sHintText;
        }

        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }

        public void ShowInfoBlockDontClose()
        {
            ccInfoBlockDontClose.Visibility = Visibility.Visible;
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

        public void EnableBtnClose()
        {
            btnClose.IsEnabled = true;
        }

        public void DisableBtnClose()
        {
            btnClose.IsEnabled = false;
        }

        public void EnableBtnCancel()
        {
            btnCancel.IsEnabled = true;
        }

        public void DisableBtnCancel()
        {
            btnCancel.IsEnabled = false;
        }

        public void SetImageProgressToError()
        {
            ccImgProgress.Content = (this.FindResource("ImgFailure") as Viewbox);
        }

        public void SetImageProgressToProgress()
        {
            ccImgProgress.Content = (this.FindResource("ImgProgress") as Viewbox);
        }

        public void SetImageProgressToReady()
        {
            ccImgProgress.Content = (this.FindResource("ImgOK") as Viewbox);
        }

        public void SetImageProgressToWarningRed()
        {
            ccImgProgress.Content = (this.FindResource("ImgWarningRed") as Viewbox);
        }

        public void SetImageProgressToWarningYellow()
        {
            ccImgProgress.Content = (this.FindResource("ImgWarningYellow") as Viewbox);
        }

        public void RotateImageProgress()
        {
            // Swapping styles starts or stops the rotation; FreezeImageProgress must be called to
            // stop it, since changing the image content alone keeps the rotating style.
            ccImgProgress.Style = (this.FindResource("StyleContentCtrlRotating") as Style);
        }

        public void FreezeImageProgress()
        {
            ccImgProgress.Style = (this.FindResource("StyleContentCtrl") as Style);
        }

        public void HideNumberOfDevicesControls()
        {
            this.ShowNumberOfDevicesControls(false);
        }

        public void ShowNumberOfDevicesControls()
        {
            this.ShowNumberOfDevicesControls(true);
        }

        private void ShowNumberOfDevicesControls(bool _fShow)
        {
            // Hidden, not Collapsed, so the rows keep their height and the buttons below do not
            // jump when the counts appear.
            Visibility eVisibility = Visibility.Hidden;

            if (_fShow)
            {
                eVisibility = Visibility.Visible;
            }

            spNumberOfOldDaliDevices.Visibility = eVisibility;
            spNumberOfNewDaliDevices.Visibility = eVisibility;
        }

        /// <summary>
        /// A null count leaves the previous text in place, so the caller can update the state hint
        /// alone; an empty string clears the count.
        /// </summary>
        public void UpdateProgressLabels(
            EnumSearchDaliEvgsState _eState,
            string _sNumberOfOldDevices,
            string _sNumberOfNewDevices)
        {
            // Resolved before the counts, so an unknown state throws and leaves both count labels
            // unchanged.
            this.SetHintText(
                this.GetTextFromSearchDaliEvgsState(_eState));

            if (_sNumberOfOldDevices != null)
            {
                lbAnzOldDaliDevices.Text = _sNumberOfOldDevices;
            }

            if (_sNumberOfNewDevices != null)
            {
                lbAnzNewDaliDevices.Text = _sNumberOfNewDevices;
            }
        }

        /// <summary>
        /// Clears the counts outright, unlike UpdateProgressLabels, which never blanks a label for
        /// null.
        /// </summary>
        public void ClearProgressLabels()
        {
            this.SetHintText(String.Empty);
            lbAnzOldDaliDevices.Text = String.Empty;
            lbAnzNewDaliDevices.Text = String.Empty;
        }

        private String GetTextFromSearchDaliEvgsState(EnumSearchDaliEvgsState _eState)
        {
            String sText = String.Empty;

            switch (_eState)
            {
                case EnumSearchDaliEvgsState.SearchDaliEvgs:
                    sText = Properties.Resources.sHintSearchDevicesProgressSearchDaliEvgs;
                    break;

                case EnumSearchDaliEvgsState.ReadDaliLongAddresses:
                    sText = Properties.Resources.sHintSearchDevicesProgressReadDaliLongAddresses;
                    break;

                case EnumSearchDaliEvgsState.ReadDaliDeviceTypes:
                    sText = Properties.Resources.sHintSearchDevicesProgressReadDaliDeviceTypes;
                    break;

                case EnumSearchDaliEvgsState.ReadSubInfoOfDaliDeviceTypes:
                    sText = Properties.Resources.sHintSearchDevicesProgressReadSubInfoOfDaliDeviceTypes;
                    break;

                case EnumSearchDaliEvgsState.CreateDaliRealDevices:
                    sText = Properties.Resources.sHintSearchDevicesProgressCreateDaliRealDevices;
                    break;

                case EnumSearchDaliEvgsState.Completed:
                    sText = Properties.Resources.sHintSearchDevicesProgressCompleted;
                    break;

                case EnumSearchDaliEvgsState.UpdateData:
                    sText = Properties.Resources.sHintSearchDevicesProgressUpdateData;
                    break;

                case EnumSearchDaliEvgsState.UpdateProjectDeviceId:
                    sText = Properties.Resources.sHintSearchDevicesProgressUpdateProjectDeviceId;
                    break;

                // Any state without a hint text, including one added to the enum later, throws
                // InvalidEnumArgumentException instead of showing an empty hint.
                default:
                    throw new InvalidEnumArgumentException(
                        "_eState",
                        (Int32)_eState, typeof(EnumSearchDaliEvgsState));
            }

            return sText;
        }

        private void FireEventBtnCloseClick(RoutedEventArgs _eventArgs)
        {
            this.BtnCloseClick?.Invoke(this, _eventArgs);
        }

        private void FireEventBtnCancelClick(RoutedEventArgs _eventArgs)
        {
            this.BtnCancelClick?.Invoke(this, _eventArgs);
        }
    }
}
