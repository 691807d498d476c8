using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// One DALI system's test page: all devices on or off, each projected group and single device
    /// switched and dimmed, each scene activated or learnt, through the gateway-function commands.
    /// The lists follow the managers' loads from the ETS project; the device managers are loaded by
    /// the commissioning page, this page loads the scenes. A call that finds no connection or that
    /// the gateway refuses shows its error until the next call starts.
    /// </summary>
    public partial class DaliSystemTestView : UserControl, IDisposable
    {
        private const byte bMAX_BRIGHTNESS = 254;

        private bool m_fDisposed;

        private ILogger m_log;
        private IDatabaseManager m_databaseManager;
        private IGatewayFunctions m_gatewayFunctions;

        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        private IDaliSceneManager m_daliSceneManager;

        private EnumDaliSystem m_eDaliSystem;
        private bool m_fUseProjectedName;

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
            m_daliSceneManager.LoadDaliScenesCompleteEvent += OnDaliSceneManager_LoadDaliScenesComplete;
            m_gatewayFunctions.UpdateConnectionState += OnGatewayFunctions_UpdateConnectionState;
            m_gatewayFunctions.UpdateGatewayFunctionState += OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        private void UnregisterEventHandler()
        {
            m_daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent -= OnDaliVirtualDeviceManager_LoadDaliDevicesFromEtsProjectComplete;
            m_daliVirtualDeviceManager.VirtualDeviceChanged -= OnDaliVirtualDeviceManager_VirtualDeviceChanged;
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
        /// value is sent with "Set". With the projected name on, a single device shows the name of
        /// the real device assigned to it when there is one.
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
            var panel = new DockPanel();

            var slider = new Slider { Minimum = 0, Maximum = bMAX_BRIGHTNESS, Value = bMAX_BRIGHTNESS, Width = 120, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2) };
            var btnSet = new Button { Content = "Set", Margin = new Thickness(2) };
            btnSet.Click += (sender, e) =>
            {
                byte bBrightness = (byte)Math.Round(slider.Value);
                if (_cmdSetBrightness.CanExecute(bBrightness))
                {
                    _cmdSetBrightness.Execute(bBrightness);
                }
            };

            var btnOff = new Button { Content = "Off", Margin = new Thickness(2), Command = _cmdOff };
            var btnOn = new Button { Content = "On", Margin = new Thickness(2), Command = _cmdOn };

            DockPanel.SetDock(btnSet, Dock.Right);
            DockPanel.SetDock(slider, Dock.Right);
            DockPanel.SetDock(btnOff, Dock.Right);
            DockPanel.SetDock(btnOn, Dock.Right);
            panel.Children.Add(btnSet);
            panel.Children.Add(slider);
            panel.Children.Add(btnOff);
            panel.Children.Add(btnOn);
            panel.Children.Add(new TextBlock { Text = _sName, VerticalAlignment = VerticalAlignment.Center });

            return panel;
        }
    }
}
