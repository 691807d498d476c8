using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// One DALI system's test page: all devices on or off, each projected group and single device
    /// switched, dimmed and, where its type has colour, coloured, each found ECG switched, dimmed
    /// and, as a DT8 ECG supports it, coloured together with its brightness, each scene activated
    /// or learnt, through the gateway-function commands. The lists follow the managers' loads from
    /// the ETS project and the found ECGs' changes; the device managers are loaded by the
    /// commissioning page, this page loads the scenes. A call that finds no connection or that
    /// the gateway refuses shows its error until the next call starts.
    /// </summary>
    public partial class DaliSystemTestView : UserControl, IDisposable
    {
        private const byte bMAX_BRIGHTNESS = 254;
        private const byte bMAX_COLOUR_VALUE = 255;
        /// <summary>The gateway takes colour temperatures from 0 to 10000 K.</summary>
        private const ushort wMAX_COLOUR_TEMP = 10000;
        private const ushort wDEFAULT_COLOUR_TEMP = 4000;

        private bool m_fDisposed;

        private ILogger m_log;
        private IDatabaseManager m_databaseManager;
        private IGatewayFunctions m_gatewayFunctions;

        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        private IDaliSceneManager m_daliSceneManager;

        private EnumDaliSystem m_eDaliSystem;
        private bool m_fUseProjectedName;
        private bool m_fUpdateRealDevicesViewPending;

        private ICommand m_cmdSwitchAllOn;
        private ICommand m_cmdSwitchAllOff;

        public DaliSystemTestView()
        {
            this.InitializeComponent();

            m_fDisposed = false;
            m_eDaliSystem = EnumDaliSystem.Dali1;
            m_fUseProjectedName = false;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
                return;

            if (_fDisposing && m_log != null)
            {
                this.UnregisterEventHandler();
            }

            m_fDisposed = true;
        }

        public void Init(ILogger _log, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication,
                         IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliSceneManager _daliSceneManager)
        {
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));
            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager)));
            if (_daliSceneManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSceneManager)));

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;
            m_databaseManager = _databaseManager;
            m_gatewayFunctions = _deviceCommunication.GatewayFunctions;

            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_daliRealDeviceManager = _daliRealDeviceManager;
            m_daliSceneManager = _daliSceneManager;

            m_eDaliSystem = m_daliSceneManager.DaliSystem;

            m_cmdSwitchAllOn = new CallSwitchAllDaliDevicesCommand(m_gatewayFunctions, m_eDaliSystem, EnumSwitch.On);
            m_cmdSwitchAllOff = new CallSwitchAllDaliDevicesCommand(m_gatewayFunctions, m_eDaliSystem, EnumSwitch.Off);
            btnSwitchAllOn.Command = m_cmdSwitchAllOn;
            btnSwitchAllOff.Command = m_cmdSwitchAllOff;

            this.RegisterEventHandler();

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        private void RegisterEventHandler()
        {
            this.UnregisterEventHandler();

            m_daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent += OnDaliVirtualDeviceManager_LoadDaliDevicesFromEtsProjectComplete;
            m_daliVirtualDeviceManager.VirtualDeviceChanged += OnDaliVirtualDeviceManager_VirtualDeviceChanged;
            m_daliRealDeviceManager.DaliDevicesChanged += OnDaliRealDeviceManager_DaliDevicesChanged;
            m_daliRealDeviceManager.RealDeviceChanged += OnDaliRealDeviceManager_RealDeviceChanged;
            m_daliSceneManager.LoadDaliScenesCompleteEvent += OnDaliSceneManager_LoadDaliScenesComplete;
            m_gatewayFunctions.UpdateConnectionState += OnGatewayFunctions_UpdateConnectionState;
            m_gatewayFunctions.UpdateGatewayFunctionState += OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        private void UnregisterEventHandler()
        {
            m_daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent -= OnDaliVirtualDeviceManager_LoadDaliDevicesFromEtsProjectComplete;
            m_daliVirtualDeviceManager.VirtualDeviceChanged -= OnDaliVirtualDeviceManager_VirtualDeviceChanged;
            m_daliRealDeviceManager.DaliDevicesChanged -= OnDaliRealDeviceManager_DaliDevicesChanged;
            m_daliRealDeviceManager.RealDeviceChanged -= OnDaliRealDeviceManager_RealDeviceChanged;
            m_daliSceneManager.LoadDaliScenesCompleteEvent -= OnDaliSceneManager_LoadDaliScenesComplete;
            m_gatewayFunctions.UpdateConnectionState -= OnGatewayFunctions_UpdateConnectionState;
            m_gatewayFunctions.UpdateGatewayFunctionState -= OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        /// <summary>
        /// Starts loading the scenes from the ETS project; the device lists follow the load of the
        /// device managers.
        /// </summary>
        public void Reload()
        {
            m_daliSceneManager.DoLoadDaliScenesFromEtsProject();
        }

        public void SetUseProjectedName(bool _fUseProjectedName)
        {
            m_fUseProjectedName = _fUseProjectedName;

            if (m_log != null)
            {
                this.UpdateDevicesView();
                this.UpdateRealDevicesView();
            }
        }

        private void OnDaliVirtualDeviceManager_LoadDaliDevicesFromEtsProjectComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RunWorkerCompletedEventArgs>)OnDaliVirtualDeviceManager_LoadDaliDevicesFromEtsProjectComplete, sender, e);
                return;
            }

            this.UpdateDevicesView();
        }

        private void OnDaliVirtualDeviceManager_VirtualDeviceChanged(object sender, VirtualDeviceChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, VirtualDeviceChangedEventArgs>)OnDaliVirtualDeviceManager_VirtualDeviceChanged, sender, e);
                return;
            }

            if (e.EventArgs != null && e.EventArgs.PropertyName == nameof(IDaliBaseDevice.Name))
            {
                this.UpdateDevicesView();
            }
        }

        private void OnDaliRealDeviceManager_DaliDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, NotifyCollectionChangedEventArgs>)OnDaliRealDeviceManager_DaliDevicesChanged, sender, e);
                return;
            }

            this.ScheduleUpdateRealDevicesView();
        }

        private void OnDaliRealDeviceManager_RealDeviceChanged(object sender, RealDeviceChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RealDeviceChangedEventArgs>)OnDaliRealDeviceManager_RealDeviceChanged, sender, e);
                return;
            }

            if (e.EventArgs == null || e.EventArgs.PropertyName != nameof(IDaliBaseDevice.IsSelected))
            {
                this.ScheduleUpdateRealDevicesView();
            }
        }

        /// <summary>
        /// A search or a load changes the found ECGs one by one, so the list is rebuilt once
        /// afterwards on the dispatcher, as the commissioning page rebuilds its lists.
        /// </summary>
        private void ScheduleUpdateRealDevicesView()
        {
            if (m_fUpdateRealDevicesViewPending)
                return;

            m_fUpdateRealDevicesViewPending = true;

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                m_fUpdateRealDevicesViewPending = false;
                this.UpdateRealDevicesView();
            }));
        }

        private void OnDaliSceneManager_LoadDaliScenesComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RunWorkerCompletedEventArgs>)OnDaliSceneManager_LoadDaliScenesComplete, sender, e);
                return;
            }

            this.UpdateScenesView();
        }

        /// <summary>
        /// Each connection update of this DALI system shows its error, or clears the shown one; a
        /// call reports its connection before its function error.
        /// </summary>
        private void OnGatewayFunctions_UpdateConnectionState(object sender, UpdateConnectionStateEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, UpdateConnectionStateEventArgs>)OnGatewayFunctions_UpdateConnectionState, sender, e);
                return;
            }

            if (e.DaliSystem == m_eDaliSystem)
            {
                tbCallState.Text = e.Error?.Message ?? string.Empty;
            }
        }

        private void OnGatewayFunctions_UpdateGatewayFunctionState(object sender, UpdateGatewayFunctionStateEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, UpdateGatewayFunctionStateEventArgs>)OnGatewayFunctions_UpdateGatewayFunctionState, sender, e);
                return;
            }

            if (e.DaliSystem == m_eDaliSystem && e.FuncError != null)
            {
                tbCallState.Text = e.FuncError.Message;
            }
        }

        /// <summary>
        /// One row per projected group and single device: on, off, and a brightness slider whose
        /// value is sent with "Set"; below it a colour temperature row for a group of brightness and
        /// colour temperature or a DT8 single device of that colour type, a colour row for RGB and
        /// RGBW. With the projected name on, a single device shows the name of the real device
        /// assigned to it when there is one.
        /// </summary>
        private void UpdateDevicesView()
        {
            lbDevices.Items.Clear();

            foreach (IDaliGroup daliGroup in m_daliVirtualDeviceManager.GetEnumerableOfDaliGroups())
            {
                lbDevices.Items.Add(CreateRow(daliGroup.Name,
                                              new CallSwitchDaliGroupCommand(m_gatewayFunctions, m_eDaliSystem, daliGroup, EnumSwitch.On),
                                              new CallSwitchDaliGroupCommand(m_gatewayFunctions, m_eDaliSystem, daliGroup, EnumSwitch.Off),
                                              new CallSetDaliGroupBrightnessCommand(m_gatewayFunctions, m_eDaliSystem, daliGroup)));

                EnumDaliColourType? eDaliColourType = daliGroup.GroupType switch
                {
                    EnumDaliGroupType.BrightnessAndColourTemperature => EnumDaliColourType.ColourTemperature,
                    EnumDaliGroupType.BrightnessAndRgb => EnumDaliColourType.Rgb,
                    EnumDaliGroupType.BrightnessAndRgbw => EnumDaliColourType.Rgbw,
                    _ => (EnumDaliColourType?)null
                };
                this.AddColourRow(eDaliColourType,
                                  () => new CallSetDaliGroupColourTempCommand(m_gatewayFunctions, m_eDaliSystem, daliGroup),
                                  (eColourType) => new CallSetDaliGroupColourCommand(m_gatewayFunctions, m_eDaliSystem, daliGroup, eColourType));
            }

            foreach (IDaliSingleDevice daliSingleDevice in m_daliVirtualDeviceManager.GetEnumerableOfDaliSingleDevices())
            {
                string sName = daliSingleDevice.Name;
                if (m_fUseProjectedName)
                {
                    IDaliRealDevice realDevice = m_daliRealDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(daliSingleDevice.ShortAddress);
                    if (realDevice != null && !string.IsNullOrEmpty(realDevice.AssignedName))
                    {
                        sName = realDevice.AssignedName;
                    }
                }

                lbDevices.Items.Add(CreateRow(sName,
                                              new CallSwitchDaliSingleDeviceCommand(m_gatewayFunctions, m_eDaliSystem, daliSingleDevice, EnumSwitch.On),
                                              new CallSwitchDaliSingleDeviceCommand(m_gatewayFunctions, m_eDaliSystem, daliSingleDevice, EnumSwitch.Off),
                                              new CallSetDaliSingleDeviceBrightnessCommand(m_gatewayFunctions, m_eDaliSystem, daliSingleDevice)));

                if (daliSingleDevice.DaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear && Enum.IsDefined(typeof(EnumDaliColourType), daliSingleDevice.DaliSubType))
                {
                    this.AddColourRow((EnumDaliColourType)daliSingleDevice.DaliSubType,
                                      () => new CallSetDaliSingleDeviceColourTempCommand(m_gatewayFunctions, m_eDaliSystem, daliSingleDevice),
                                      (eColourType) => new CallSetDaliSingleDeviceColourCommand(m_gatewayFunctions, m_eDaliSystem, daliSingleDevice, eColourType));
                }
            }
        }

        /// <summary>
        /// The colour row of a group or single device of the colour type: colour temperature, or
        /// colour of RGB or RGBW; none for XY coordinates, which have no command.
        /// </summary>
        private void AddColourRow(EnumDaliColourType? _eDaliColourType, Func<ICommand> _fncColourTempCommand, Func<EnumColourType, ICommand> _fncColourCommand)
        {
            switch (_eDaliColourType)
            {
                case EnumDaliColourType.ColourTemperature:
                    lbDevices.Items.Add(CreateColourTempRow(_fncColourTempCommand(), false));
                    break;
                case EnumDaliColourType.Rgb:
                case EnumDaliColourType.Rgbw:
                    EnumColourType eColourType = (_eDaliColourType == EnumDaliColourType.Rgbw) ? EnumColourType.Rgbw : EnumColourType.Rgb;
                    lbDevices.Items.Add(CreateColourRow(eColourType, _fncColourCommand(eColourType), false));
                    break;
            }
        }

        /// <summary>
        /// One row per found ECG, by short address: on, off and brightness; below it, for a DT8 ECG,
        /// a row of colour temperature with brightness and one of colour with brightness, each as
        /// its DT8 sub-information supports it (RGBW where it has a fourth channel).
        /// </summary>
        private void UpdateRealDevicesView()
        {
            lbRealDevices.Items.Clear();

            foreach (IDaliRealDevice realDevice in m_daliRealDeviceManager.GetEnumerableOfDaliRealDevicesOrderByShortAddress())
            {
                string sName = (m_fUseProjectedName && !string.IsNullOrEmpty(realDevice.AssignedName)) ? realDevice.AssignedName : realDevice.Name;

                lbRealDevices.Items.Add(CreateRow(sName,
                                                  new CallSwitchDaliDeviceCommand(m_gatewayFunctions, m_eDaliSystem, realDevice, EnumSwitch.On),
                                                  new CallSwitchDaliDeviceCommand(m_gatewayFunctions, m_eDaliSystem, realDevice, EnumSwitch.Off),
                                                  new CallSetDaliDeviceBrightnessCommand(m_gatewayFunctions, m_eDaliSystem, realDevice)));

                SubInformationOfDaliDeviceType subInfo = realDevice.GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear);
                if (subInfo == null)
                    continue;

                var subInfoDt8 = new SubInformationOfDaliDeviceType8(subInfo.RawValue);
                if (subInfoDt8.Supports_ColourTemperature)
                {
                    lbRealDevices.Items.Add(CreateColourTempRow(new CallSetDaliDeviceColourTempAndBrightnessCommand(m_gatewayFunctions, m_eDaliSystem, realDevice), true));
                }
                if (subInfoDt8.Supports_RGB)
                {
                    EnumColourType eColourType = subInfoDt8.Supports_RGBW ? EnumColourType.Rgbw : EnumColourType.Rgb;
                    lbRealDevices.Items.Add(CreateColourRow(eColourType, new CallSetDaliDeviceColourAndBrightnessCommand(m_gatewayFunctions, m_eDaliSystem, realDevice, eColourType), true));
                }
            }
        }

        private void UpdateScenesView()
        {
            lbScenes.Items.Clear();

            foreach (IDaliScene daliScene in m_daliSceneManager.GetEnumerableOfDaliScenes())
            {
                var panel = new DockPanel();

                var btnLearn = new Button { Content = "Learn", Margin = new Thickness(2), Command = new CallLearnDaliSceneCommand(m_gatewayFunctions, m_eDaliSystem, daliScene) };
                var btnActivate = new Button { Content = "Activate", Margin = new Thickness(2), Command = new CallActivateDaliSceneCommand(m_gatewayFunctions, m_eDaliSystem, daliScene) };
                DockPanel.SetDock(btnLearn, Dock.Right);
                DockPanel.SetDock(btnActivate, Dock.Right);
                panel.Children.Add(btnLearn);
                panel.Children.Add(btnActivate);
                panel.Children.Add(new TextBlock { Text = string.Format("{0}: {1}", daliScene.KnxSceneNumber, daliScene.Name), VerticalAlignment = VerticalAlignment.Center });

                lbScenes.Items.Add(panel);
            }
        }

        /// <summary>
        /// The brightness command takes the value as a boxed byte.
        /// </summary>
        private static DockPanel CreateRow(string _sName, ICommand _cmdOn, ICommand _cmdOff, ICommand _cmdSetBrightness)
        {
            Slider slider = CreateSlider(bMAX_BRIGHTNESS, bMAX_BRIGHTNESS, "Brightness");
            DockPanel panel = CreateSetRow(_sName, _cmdSetBrightness, () => ToByte(slider), slider);

            var btnOff = new Button { Content = "Off", Margin = new Thickness(2), Command = _cmdOff };
            var btnOn = new Button { Content = "On", Margin = new Thickness(2), Command = _cmdOn };

            DockPanel.SetDock(btnOff, Dock.Right);
            DockPanel.SetDock(btnOn, Dock.Right);
            panel.Children.Insert(panel.Children.Count - 1, btnOff);
            panel.Children.Insert(panel.Children.Count - 1, btnOn);

            return panel;
        }

        /// <summary>
        /// A colour temperature slider in Kelvin, with a brightness slider for an ECG; "Set" sends
        /// the colour temperature as a boxed ushort, or with the brightness as one parameter.
        /// </summary>
        private static DockPanel CreateColourTempRow(ICommand _cmdSet, bool _fWithBrightness)
        {
            Slider sliderColourTemp = CreateSlider(wMAX_COLOUR_TEMP, wDEFAULT_COLOUR_TEMP, "Colour temperature [K]");
            Slider sliderBrightness = _fWithBrightness ? CreateSlider(bMAX_BRIGHTNESS, bMAX_BRIGHTNESS, "Brightness") : null;

            return CreateSetRow("    Colour temperature [K]", _cmdSet, () =>
            {
                var wColourTemp = (ushort)Math.Round(sliderColourTemp.Value);
                return _fWithBrightness ? new CommandParameterColourTempAndBrightness(wColourTemp, ToByte(sliderBrightness)) : (object)wColourTemp;
            }, sliderColourTemp, sliderBrightness);
        }

        /// <summary>
        /// Red, green and blue sliders, white for RGBW, with a brightness slider for an ECG; "Set"
        /// sends the colour packed as RgbwColour packs it, as a boxed uint, or with the brightness as
        /// one parameter.
        /// </summary>
        private static DockPanel CreateColourRow(EnumColourType _eColourType, ICommand _cmdSet, bool _fWithBrightness)
        {
            Slider sliderRed = CreateSlider(bMAX_COLOUR_VALUE, bMAX_COLOUR_VALUE, "Red", 60);
            Slider sliderGreen = CreateSlider(bMAX_COLOUR_VALUE, bMAX_COLOUR_VALUE, "Green", 60);
            Slider sliderBlue = CreateSlider(bMAX_COLOUR_VALUE, bMAX_COLOUR_VALUE, "Blue", 60);
            Slider sliderWhite = (_eColourType == EnumColourType.Rgbw) ? CreateSlider(bMAX_COLOUR_VALUE, 0, "White", 60) : null;
            Slider sliderBrightness = _fWithBrightness ? CreateSlider(bMAX_BRIGHTNESS, bMAX_BRIGHTNESS, "Brightness") : null;

            return CreateSetRow((_eColourType == EnumColourType.Rgbw) ? "    Colour (RGBW)" : "    Colour (RGB)", _cmdSet, () =>
            {
                uint dwColour = new RgbwColour(ToByte(sliderRed), ToByte(sliderGreen), ToByte(sliderBlue), ToByte(sliderWhite)).RgbwColourValue;
                return _fWithBrightness ? new CommandParameterColourAndBrightness(dwColour, ToByte(sliderBrightness)) : (object)dwColour;
            }, sliderRed, sliderGreen, sliderBlue, sliderWhite, sliderBrightness);
        }

        /// <summary>
        /// The name, the sliders in their order (null ones left out) and "Set", which executes the
        /// command with the parameter made from the sliders when the command can execute.
        /// </summary>
        private static DockPanel CreateSetRow(string _sName, ICommand _cmdSet, Func<object> _fncParameter, params Slider[] _sliders)
        {
            var panel = new DockPanel();

            var btnSet = new Button { Content = "Set", Margin = new Thickness(2) };
            btnSet.Click += (sender, e) =>
            {
                object parameter = _fncParameter();
                if (_cmdSet.CanExecute(parameter))
                {
                    _cmdSet.Execute(parameter);
                }
            };

            DockPanel.SetDock(btnSet, Dock.Right);
            panel.Children.Add(btnSet);
            foreach (Slider slider in _sliders.Where(slider => slider != null).Reverse())
            {
                DockPanel.SetDock(slider, Dock.Right);
                panel.Children.Add(slider);
            }
            panel.Children.Add(new TextBlock { Text = _sName, VerticalAlignment = VerticalAlignment.Center });

            return panel;
        }

        private static Slider CreateSlider(double _dMaximum, double _dValue, string _sToolTip, double _dWidth = 120)
        {
            return new Slider { Minimum = 0, Maximum = _dMaximum, Value = _dValue, ToolTip = _sToolTip, Width = _dWidth, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2) };
        }

        /// <summary>
        /// A slider's value as a byte; no slider gives 0 (the white of an RGB colour).
        /// </summary>
        private static byte ToByte(Slider _slider)
        {
            return (_slider == null) ? (byte)0 : (byte)Math.Round(_slider.Value);
        }
    }
}
