using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


using Dratalix.CS.DaliGwDca;


namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for RealSensorsSearchProgressView.xaml
    /// </summary>
    public partial class RealSensorsSearchProgressView : UserControl
    {
        #region " Class variables "

        private ILogger         m_log;
        private IEtsInfo        m_etsInfo;

        #endregion

        #region " Event variables "

        public event EventHandler<RoutedEventArgs>  BtnCloseClick;
        public event EventHandler<RoutedEventArgs>  BtnCancelClick;

        #endregion
        #region " Public methods "

        #region " constructor "

        public RealSensorsSearchProgressView()
        {
            InitializeComponent();
            InitControls();
        }

        #endregion

        #region " Init() "

        public void Init(
            ILogger _log,
            IEtsInfo _etsInfo)
        {
            m_log                   = _log;
            m_etsInfo               = _etsInfo;
        }

        #endregion

        #endregion
        #region " Private methods "

        #region " event handler "

        #region " InitControls() "

        private void InitControls()
        {
            RegisterEventHandler();
        }

        #endregion
        #region " RegisterEventHandler() "

        private void RegisterEventHandler()
        {
            UnregisterEventHandler();

            this.btnClose.Click         += OnBtnClose_Click;
            this.btnCancel.Click        += OnBtnCancel_Click;
        }

        #endregion
        #region " UnregisterEventHandler() "

        private void UnregisterEventHandler()
        {
            this.btnClose.Click         -= OnBtnClose_Click;
            this.btnCancel.Click        -= OnBtnCancel_Click;
        }

        #endregion
        #region " OnBtnClose_Click() "

        private void OnBtnClose_Click(object sender, RoutedEventArgs e)
        {
#if !VISUALDESIGNER_ENABLED
            FireEventBtnCloseClick(e);
#endif
        }

        #endregion
        #region " OnBtnCancel_Click() "

        private void OnBtnCancel_Click(object sender, RoutedEventArgs e)
        {
#if !VISUALDESIGNER_ENABLED
            SetHintText(Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsPendingCancelation);
            DisableBtnCancel();

            FireEventBtnCancelClick(e);
#endif
        }

        #endregion

        #endregion

        #region " view handling "

        #region " Hide() "

        public void Hide()
        {
            this.Visibility         = Visibility.Collapsed;
        }

        #endregion
        #region " HideInfoBlockDontClose() "

        public void HideInfoBlockDontClose()
        {
            this.ccInfoBlockDontClose.Visibility    = Visibility.Collapsed;
        }

        #endregion
        #region " SetHintText() "

        public void SetHintText(string _sHintText)
        {
            this.lbHintSensorsSearchProgress.Text   = _sHintText;
        }

        #endregion
        #region " Show() "

        public void Show()
        {
            this.Visibility         = Visibility.Visible;
        }

        #endregion
        #region " ShowInfoBlockDontClose() "

        public void ShowInfoBlockDontClose()
        {
            this.ccInfoBlockDontClose.Visibility    = Visibility.Visible;
        }

        #endregion

        #endregion
        #region " properties "

        #region " property IsVisible "

        public Visibility GetVisibility()
        {
            return(this.Visibility);
        }

        #endregion

        #region " property IsEnabled "

        public void Enabled(bool _fIsEnabled)
        {
            this.IsEnabled          = _fIsEnabled;
        }

        public void Enable()
        {
            Enabled(true);
        }

        public void Disable()
        {
            Enabled(false);
        }

        #endregion

        #region " property btnClose "

        public void EnableBtnClose()
        {
            this.btnClose.IsEnabled = true;
        }

        public void DisableBtnClose()
        {
            this.btnClose.IsEnabled = false;
        }

        #endregion

        #region " property btnCancel "

        public void EnableBtnCancel()
        {
            this.btnCancel.IsEnabled = true;
        }

        public void DisableBtnCancel()
        {
            this.btnCancel.IsEnabled = false;
        }

        #endregion

        #region " property lbProgressInfo"

        public void SetImageProgressToError()
        {
            this.ccImgProgress.Content      = FindResource("ImgFailure") as Viewbox;
        }

        public void SetImageProgressToProgress()
        {
            this.ccImgProgress.Content      = FindResource("ImgProgress") as Viewbox;
        }

        public void SetImageProgressToReady()
        {
            this.ccImgProgress.Content      = FindResource("ImgOK") as Viewbox;
        }

        public void SetImageProgressToWarningRed()
        {
            this.ccImgProgress.Content      = FindResource("ImgWarningRed") as Viewbox;
        }

        public void SetImageProgressToWarningYellow()
        {
            this.ccImgProgress.Content      = FindResource("ImgWarningYellow") as Viewbox;
        }

        #endregion
        #region " property RotateImageProgress "

        public void RotateImageProgress()
        {
            this.ccImgProgress.Style    = FindResource("StyleContentCtrlRotating") as Style;
        }

        public void FreezeImageProgress()
        {
            this.ccImgProgress.Style    = FindResource("StyleContentCtrl") as Style;
        }

        #endregion

        #region " property StackPanelNumberOfSensors "

        public void HideNumberOfSensorsControls()
        {
            ShowNumberOfSensorsControls(false);
        }

        public void ShowNumberOfSensorsControls()
        {
            ShowNumberOfSensorsControls(true);
        }

        private void ShowNumberOfSensorsControls(bool _fShow)
        {
            Visibility  eVisibility     = Visibility.Hidden;

            if( _fShow == true )
            {
                eVisibility             = Visibility.Visible;
            }

            this.spNumberOfOldDaliSensors.Visibility    = eVisibility;
            this.spNumberOfNewDaliSensors.Visibility    = eVisibility;
        }

        #endregion

        #region " property NumberOfSensors "

        public void UpdateProgressLabels(EnumSearchDaliControlDevicesState _eState, string _sNumberOfOldSensors, string _sNumberOfNewSensors)
        {
            SetHintText(GetTextFromSearchDaliSensorsState(_eState));

            if( _sNumberOfOldSensors != null )
            {
                this.lbAnzOldDaliSensors.Text   = _sNumberOfOldSensors;
            }

            if( _sNumberOfNewSensors != null )
            {
                this.lbAnzNewDaliSensors.Text   = _sNumberOfNewSensors;
            }
        }

        public void ClearProgressLabels()
        {
            SetHintText(string.Empty);
            this.lbAnzOldDaliSensors.Text       = string.Empty;
            this.lbAnzNewDaliSensors.Text       = string.Empty;
        }

        #endregion
        #region " GetTextFromSearchDaliSensorsState() "

        private string GetTextFromSearchDaliSensorsState(EnumSearchDaliControlDevicesState _eState)
        {
            string      sHint                   = string.Empty;

            switch(_eState)
            {
                case EnumSearchDaliControlDevicesState.SearchDaliControlDevices:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressSearchDaliSensors;
                    break;
                }
                case EnumSearchDaliControlDevicesState.ReadDaliLongAddresses:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressReadDaliLongAddresses;
                    break;
                }
                case EnumSearchDaliControlDevicesState.ReadDaliControlDeviceInstanceTypes:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressReadDaliSensorInstanceTypes;
                    break;
                }
                case EnumSearchDaliControlDevicesState.ReadSubInfoOfDaliControlDeviceInstanceTypes:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressReadSubInfoOfDaliSensorInstanceTypes;
                    break;
                }
                case EnumSearchDaliControlDevicesState.CreateDaliRealSensors:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressCreateDaliRealSensors;
                    break;
                }
                case EnumSearchDaliControlDevicesState.Completed:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressCompleted;
                    break;
                }
                case EnumSearchDaliControlDevicesState.UpdateData:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressUpdateData;
                    break;
                }
                case EnumSearchDaliControlDevicesState.UpdateProjectDeviceId:
                {
                    sHint                       = Dratalix.CS.DaliGwDca.Properties.Resources.sHintSearchSensorsProgressUpdateProjectDeviceId;
                    break;
                }
                default:
                {
                    throw new InvalidEnumArgumentException(nameof(_eState), (int)_eState, typeof(EnumSearchDaliControlDevicesState));
                }
            }

            return(sHint);
        }

        #endregion

        #endregion
        #region " event handling "

        #region " FireEventBtnCloseClick "

        private void FireEventBtnCloseClick(RoutedEventArgs _eventArgs)
        {
            BtnCloseClick?.Invoke(this, _eventArgs);
        }

#endregion
#region " FireEventBtnCancelClick "

        private void FireEventBtnCancelClick(RoutedEventArgs _eventArgs)
        {
            BtnCancelClick?.Invoke(this, _eventArgs);
        }


#endregion
#endregion
#endregion
    }
}
