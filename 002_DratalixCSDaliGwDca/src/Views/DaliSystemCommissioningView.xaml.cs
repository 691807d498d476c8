/*
 * Drives the commissioning page of one DALI system. Init stores the logger, database,
 * communication and three device managers, initialises the assignment and real-device managers,
 * builds the de-assign and DALI-reset commands and subscribes to control, command and manager
 * events. A search or commissioning runs in the assignment manager: StartFunction marks it active
 * and swaps the found-device list for the progress view, the manager's progress and complete
 * events (marshalled to the UI thread) update and end it, and only the progress view's Close
 * button restores the list and re-enables the buttons. Assignment and device change events rebuild
 * both lists, coalesced on the dispatcher. Button enabling combines this page's own active
 * function with active gateway calls reported for the same DALI system.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// One DALI system's device commissioning page: the projected groups, single devices and
    /// containers (VirtualDevicesView) on the left, the DALI devices found on the gateway on the
    /// right. Found devices are assigned by drag and drop or with the assign button, searched for
    /// with "Search devices" (progress in RealDevicesSearchProgressView) and written to the
    /// gateway with "Commission". The options menu holds partial commissioning, the projected
    /// name and the DALI reset of the EVGs. "Blink selected" makes the selected found devices blink.
    /// </summary>
    public partial class DaliSystemCommissioningView : UserControl, IDisposable, ICanFireUseProjectedNameChangedEvent
    {
        /// <summary>
        /// Makes Dispose idempotent: a second call returns at once and does not unsubscribe again.
        /// </summary>
        private bool m_fDisposed;

        /// <summary>
        /// Set by Init after all arguments are validated; m_log stays null until then, which
        /// Dispose uses to tell whether any handlers were ever registered.
        /// </summary>
        private ILogger m_log;
        private IDatabaseManager m_databaseManager;
        private IDeviceCommunication m_deviceCommunication;
        private IGatewayFunctions m_gatewayFunctions;

        /// <summary>
        /// The assignment manager runs search, commissioning, assign and de-assign; the real-device
        /// manager holds the found devices and the commissioning-required flag; the virtual manager
        /// holds the projected devices and their name setting.
        /// </summary>
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        private IDaliAssignmentManager m_daliAssignmentManager;

        /// <summary>
        /// Dali1 until Init copies it from the real-device manager; it filters
        /// FunctionCallIsActiveChanged events and selects the per-system gateway functions for
        /// blinking and for active-call reports.
        /// </summary>
        private EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Created in Init; both raise CommandExecuted, which rebuilds the two lists through one
        /// shared handler.
        /// </summary>
        private DeAssignRealFromVirtualCommand m_cmdDeAssignRealFromVirtual;
        private CallResetDaliEvgsCommand m_cmdCallResetDaliEvgs;

        /// <summary>
        /// True from the start of a search or commissioning until the user closes its progress
        /// view; the buttons stay disabled meanwhile, and the gateway functions of the DALI system
        /// report the function (m_eFunctionId) as an active call, so the other pages wait.
        /// </summary>
        private bool m_fFunctionIsActive;
        /// <summary>
        /// Set by StartFunction and reused when the progress view is closed, so the "inactive"
        /// report names the same function as the earlier "active" one.
        /// </summary>
        private EnumDaliSystemFunctionIdDaliCommissioning m_eFunctionId;
        /// <summary>
        /// Mirrors the last FunctionCallIsActiveChanged report for this DALI system; while true
        /// every button is disabled, independent of m_fFunctionIsActive.
        /// </summary>
        private bool m_fGatewayFunctionCallIsActive;

        /// <summary>
        /// Mouse-down position relative to the root element, compared in PreviewMouseMove against
        /// the current position to detect a drag.
        /// </summary>
        private Point m_ptDragStart;

        /// <summary>
        /// Set while a refresh of both lists waits on the dispatcher, so a burst of change events
        /// refreshes once.
        /// </summary>
        private bool m_fUpdateDevicesViewsPending;

        /// <summary>
        /// Raised after the projected-name checkbox is clicked, carrying this page's DALI system
        /// and the new value.
        /// </summary>
        public event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;

        public EnumDaliSystem DaliSystem => m_eDaliSystem;

        /// <summary>
        /// Only the XAML controls exist after construction; manager and command fields stay null
        /// until Init is called.
        /// </summary>
        public DaliSystemCommissioningView()
        {
            this.InitializeComponent();

            m_fDisposed = false;
            m_eDaliSystem = EnumDaliSystem.Dali1;
            m_fFunctionIsActive = false;
            m_fGatewayFunctionCallIsActive = false;
        }

        /// <summary>
        /// Standard dispose pattern; there is no finalizer here, so SuppressFinalize only matters
        /// for a derived class that adds one.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
                return;

            // Before Init the commands and managers are null and the unregister helpers would
            // dereference them, so unsubscribing happens only once Init has set m_log.
            if (_fDisposing && m_log != null)
            {
                this.UnregisterEventHandler();
                this.UnregisterEventHandlerOfManagers();
            }

            // Marked disposed even on the finalizer path, where nothing is unsubscribed.
            m_fDisposed = true;
        }

        /// <summary>
        /// The DALI system is taken from the real-device manager. The managers are initialised
        /// here, as the sensor page does with its managers.
        /// </summary>
        public void Init(ILogger _log, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication,
                         IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _daliAssignmentManager)
        {
            // Every argument is checked before any field is assigned, so a null argument leaves
            // the page in its constructed state.
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            if (_databaseManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));
            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager)));
            if (_daliAssignmentManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliAssignmentManager)));

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;
            m_databaseManager = _databaseManager;
            m_deviceCommunication = _deviceCommunication;
            // The gateway functions are taken once from the communication object and used for
            // blinking, active-call reports and the reset command.
            m_gatewayFunctions = _deviceCommunication.GatewayFunctions;

            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_daliRealDeviceManager = _daliRealDeviceManager;
            m_daliAssignmentManager = _daliAssignmentManager;

            // The DALI system must be known before the reset command is built and before
            // active-call events are filtered.
            m_eDaliSystem = m_daliRealDeviceManager.DaliSystem;

            // Managers are initialised before the commands and child views receive them and before
            // their events are subscribed.
            m_daliAssignmentManager.Init();
            m_daliRealDeviceManager.Init(m_deviceCommunication);

            m_cmdDeAssignRealFromVirtual = new DeAssignRealFromVirtualCommand(m_daliAssignmentManager);
            m_cmdCallResetDaliEvgs = new CallResetDaliEvgsCommand(m_gatewayFunctions, m_eDaliSystem, m_databaseManager, m_daliAssignmentManager, m_daliRealDeviceManager);

            ucVirtualDevicesView.Init(m_log, m_daliVirtualDeviceManager, m_daliAssignmentManager, m_cmdDeAssignRealFromVirtual);
            ucRealDevicesSearchProgressView.Init(m_log, null);

            // Must follow the command creation above, because RegisterEventHandler subscribes to
            // the commands' CommandExecuted events.
            this.RegisterEventHandlerOfManagers();
            this.RegisterEventHandler();

            // Initial state: found-device list visible, progress view hidden, buttons set from the
            // current flags, and the commissioning-required hint taken from the manager.
            this.HideRealDevicesSearchProgressView();
            this.SetEnabledStateOfButtons();
            this.ShowCommissioningRequired(m_daliRealDeviceManager.IsCommissioningRequired);

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #region Event handler registration

        /// <summary>
        /// Unsubscribing first keeps a repeated call from attaching each handler twice; removing a
        /// delegate that is not attached does nothing.
        /// </summary>
        private void RegisterEventHandler()
        {
            this.UnregisterEventHandler();

            btnSearchDevices.Click += OnBtnSearchDevices_Click;
            btnCommissioning.Click += OnBtnCommissioning_Click;
            btnOptions.Click += OnBtnOptions_Click;
            btnOptions.ContextMenuOpening += OnBtnOptions_ContextMenuOpening;
            btnAssign.Click += OnBtnAssign_Click;
            btnDeAssign.Click += OnBtnDeAssign_Click;
            cbUseProjectedName.Click += OnCbUseProjectedName_Click;
            mnuiDaliReset.Click += OnMenuItemDaliReset_Click;
            tbBlinkSelected.Checked += OnTbBlinkSelected_CheckChanged;
            tbBlinkSelected.Unchecked += OnTbBlinkSelected_CheckChanged;

            lbRealDevices.SelectionChanged += OnLbRealDevices_SelectionChanged;
            lbRealDevices.PreviewMouseLeftButtonDown += OnLbRealDevices_PreviewMouseLeftButtonDown;
            lbRealDevices.PreviewMouseMove += OnLbRealDevices_PreviewMouseMove;

            ucVirtualDevicesView.SelectedTreeViewItemChanged += OnVirtualDevicesView_SelectedTreeViewItemChanged;

            ucRealDevicesSearchProgressView.BtnCancelClick += OnRealDevicesSearchProgressView_BtnCancelClick;
            ucRealDevicesSearchProgressView.BtnCloseClick += OnRealDevicesSearchProgressView_BtnCloseClick;

            m_cmdDeAssignRealFromVirtual.CommandExecuted += OnCommand_CommandExecuted;
            m_cmdCallResetDaliEvgs.CommandExecuted += OnCommand_CommandExecuted;
        }

        private void UnregisterEventHandler()
        {
            btnSearchDevices.Click -= OnBtnSearchDevices_Click;
            btnCommissioning.Click -= OnBtnCommissioning_Click;
            btnOptions.Click -= OnBtnOptions_Click;
            btnOptions.ContextMenuOpening -= OnBtnOptions_ContextMenuOpening;
            btnAssign.Click -= OnBtnAssign_Click;
            btnDeAssign.Click -= OnBtnDeAssign_Click;
            cbUseProjectedName.Click -= OnCbUseProjectedName_Click;
            mnuiDaliReset.Click -= OnMenuItemDaliReset_Click;
            tbBlinkSelected.Checked -= OnTbBlinkSelected_CheckChanged;
            tbBlinkSelected.Unchecked -= OnTbBlinkSelected_CheckChanged;

            lbRealDevices.SelectionChanged -= OnLbRealDevices_SelectionChanged;
            lbRealDevices.PreviewMouseLeftButtonDown -= OnLbRealDevices_PreviewMouseLeftButtonDown;
            lbRealDevices.PreviewMouseMove -= OnLbRealDevices_PreviewMouseMove;

            ucVirtualDevicesView.SelectedTreeViewItemChanged -= OnVirtualDevicesView_SelectedTreeViewItemChanged;

            ucRealDevicesSearchProgressView.BtnCancelClick -= OnRealDevicesSearchProgressView_BtnCancelClick;
            ucRealDevicesSearchProgressView.BtnCloseClick -= OnRealDevicesSearchProgressView_BtnCloseClick;

            m_cmdDeAssignRealFromVirtual.CommandExecuted -= OnCommand_CommandExecuted;
            m_cmdCallResetDaliEvgs.CommandExecuted -= OnCommand_CommandExecuted;
        }

        /// <summary>
        /// Same unsubscribe-then-subscribe pattern as RegisterEventHandler, for the manager and
        /// gateway events.
        /// </summary>
        private void RegisterEventHandlerOfManagers()
        {
            this.UnregisterEventHandlerOfManagers();

            m_daliAssignmentManager.LoadDaliDevicesCompleteEvent += OnAssignmentManager_LoadDaliDevicesComplete;
            m_daliAssignmentManager.LoadDaliDevicesFromGatewayCompleteEvent += OnAssignmentManager_LoadDaliDevicesFromGatewayComplete;
            m_daliAssignmentManager.LoadDaliDevicesFromGatewayProgressChangedEvent += OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChanged;
            m_daliAssignmentManager.CommissionDaliDevicesCompleteEvent += OnAssignmentManager_CommissionDaliDevicesComplete;
            m_daliAssignmentManager.CommissionDaliDevicesProgressChangedEvent += OnAssignmentManager_CommissionDaliDevicesProgressChanged;
            m_daliAssignmentManager.AssignmentChanged += OnAssignmentManager_AssignmentChanged;

            m_daliRealDeviceManager.DaliDevicesChanged += OnDaliDeviceManager_DaliDevicesChanged;
            m_daliRealDeviceManager.RealDeviceChanged += OnDaliRealDeviceManager_RealDeviceChanged;
            m_daliRealDeviceManager.CommissioningRequiredChanged += OnDaliRealDeviceManager_CommissioningRequiredChanged;
            m_daliVirtualDeviceManager.VirtualDeviceChanged += OnDaliVirtualDeviceManager_VirtualDeviceChanged;

            m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;
        }

        private void UnregisterEventHandlerOfManagers()
        {
            m_daliAssignmentManager.LoadDaliDevicesCompleteEvent -= OnAssignmentManager_LoadDaliDevicesComplete;
            m_daliAssignmentManager.LoadDaliDevicesFromGatewayCompleteEvent -= OnAssignmentManager_LoadDaliDevicesFromGatewayComplete;
            m_daliAssignmentManager.LoadDaliDevicesFromGatewayProgressChangedEvent -= OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChanged;
            m_daliAssignmentManager.CommissionDaliDevicesCompleteEvent -= OnAssignmentManager_CommissionDaliDevicesComplete;
            m_daliAssignmentManager.CommissionDaliDevicesProgressChangedEvent -= OnAssignmentManager_CommissionDaliDevicesProgressChanged;
            m_daliAssignmentManager.AssignmentChanged -= OnAssignmentManager_AssignmentChanged;

            m_daliRealDeviceManager.DaliDevicesChanged -= OnDaliDeviceManager_DaliDevicesChanged;
            m_daliRealDeviceManager.RealDeviceChanged -= OnDaliRealDeviceManager_RealDeviceChanged;
            m_daliRealDeviceManager.CommissioningRequiredChanged -= OnDaliRealDeviceManager_CommissioningRequiredChanged;
            m_daliVirtualDeviceManager.VirtualDeviceChanged -= OnDaliVirtualDeviceManager_VirtualDeviceChanged;

            m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Starts loading the projected devices and the found devices from the ETS project; the
        /// assignment manager's load-complete event refreshes both lists.
        /// </summary>
        public void Reload()
        {
            m_daliVirtualDeviceManager.DoLoadVirtualDaliDevicesFromEtsProject();
            m_daliRealDeviceManager.DoLoadRealDaliDevicesFromEtsProject();
        }

        /// <summary>
        /// Stops the blinking that "Blink selected" started and unchecks the toggle without its
        /// handler; the returned task ends when the stop has been sent. With the toggle off there
        /// is nothing to stop.
        /// </summary>
        public Task DeactivateBlinkingOfSelectedDaliRealDevices()
        {
            // IsChecked is nullable, so "!= true" treats both unchecked and indeterminate as off;
            // Task.FromResult gives an already completed task, so callers' awaits continue
            // immediately.
            if (tbBlinkSelected.IsChecked != true)
                return Task.FromResult(0);

            // The toggle is reset without its handler first; otherwise the Unchecked handler would
            // send its own stop in addition to the one below.
            this.ResetBlinkSelected();

            return this.BlinkSelectedDaliRealDevices(EnumBlink.Stop);
        }

        #endregion

        #region Event handler

        /// <summary>
        /// The blinking stop is awaited before the search starts, so the stop call has completed
        /// before the gateway is asked to search.
        /// </summary>
        private async void OnBtnSearchDevices_Click(object sender, RoutedEventArgs e)
        {
            await this.DeactivateBlinkingOfSelectedDaliRealDevices();

            // true shows the old/new device count labels, which the search progress events fill
            // in.
            this.StartFunction(Properties.Resources.sHintSearchDevicesProgressSearchDaliEvgs, true, EnumDaliSystemFunctionIdDaliCommissioning.SearchDaliEvgs);

            // The middle argument is the state of the partial-commissioning checkbox, read at the
            // moment of the click.
            m_daliAssignmentManager.DoLoadDaliDevicesFromGateway(false, GetPartialCommissioning(), false);
        }

        private async void OnBtnCommissioning_Click(object sender, RoutedEventArgs e)
        {
            await this.DeactivateBlinkingOfSelectedDaliRealDevices();

            // Commissioning progress reports only a state text, so the device count labels are
            // hidden.
            this.StartFunction(Properties.Resources.sHintCommissionDevicesProgress, false, EnumDaliSystemFunctionIdDaliCommissioning.UpdateDaliGroupAssignments);

            m_daliAssignmentManager.DoCommissioning(m_deviceCommunication, false, GetPartialCommissioning());
        }

        private void OnBtnOptions_Click(object sender, RoutedEventArgs e)
        {
            // The options menu opens on a left click; PlacementTarget positions it at the button.
            btnOptions.ContextMenu.PlacementTarget = btnOptions;
            btnOptions.ContextMenu.IsOpen = true;
        }

        private void OnBtnOptions_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // DALI reset is offered only when its command allows it and no search or commissioning
            // of this page is active.
            mnuiDaliReset.IsEnabled = m_cmdCallResetDaliEvgs.CanExecute(null) && !m_fFunctionIsActive;
        }

        private void OnBtnAssign_Click(object sender, RoutedEventArgs e)
        {
            // Acts on whatever the assignment manager considers selected; the Assign button is
            // enabled only when CanAssignSelectedDevices allowed it.
            m_daliAssignmentManager.AssignSelectedDevices();
        }

        private void OnBtnDeAssign_Click(object sender, RoutedEventArgs e)
        {
            if (m_cmdDeAssignRealFromVirtual.CanExecute(null))
            {
                m_cmdDeAssignRealFromVirtual.Execute(null);
            }
        }

        /// <summary>
        /// The projected name is passed to both managers and the tree, then announced, so the test
        /// tab can follow.
        /// </summary>
        private void OnCbUseProjectedName_Click(object sender, RoutedEventArgs e)
        {
            // A null (indeterminate) checkbox state counts as false.
            bool fUseProjectedName = cbUseProjectedName.IsChecked ?? false;

            m_daliVirtualDeviceManager.UseProjectedName = fUseProjectedName;
            m_daliRealDeviceManager.UseProjectedName = fUseProjectedName;
            ucVirtualDevicesView.UseProjectedName = fUseProjectedName;

            // The rebuild is needed because UpdateRealDevicesView chooses between Name and
            // AssignedName depending on UseProjectedName.
            this.UpdateDevicesViews();

            UseProjectedNameChanged?.Invoke(this, new UseProjectedNameChangedEventArgs(m_eDaliSystem, fUseProjectedName));
        }

        private async void OnMenuItemDaliReset_Click(object sender, RoutedEventArgs e)
        {
            // Blinking is stopped and awaited before the reset command runs on the EVGs.
            await this.DeactivateBlinkingOfSelectedDaliRealDevices();

            if (m_cmdCallResetDaliEvgs.CanExecute(null))
            {
                m_cmdCallResetDaliEvgs.Execute(null);
            }
        }

        /// <summary>
        /// Shared by both commands: after a de-assignment or a DALI reset both lists are rebuilt
        /// immediately.
        /// </summary>
        private void OnCommand_CommandExecuted(object sender, EventArgs e)
        {
            this.UpdateDevicesViews();
        }

        /// <summary>
        /// While "Blink selected" is on, the new selection blinks, as the sensor page identifies
        /// its new selection.
        /// </summary>
        private void OnLbRealDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the list selection into each device's IsSelected flag; UpdateRealDevicesView
            // restores the list selection from the same flag after every rebuild, so the selection
            // survives refreshes.
            foreach (ListBoxItem item in lbRealDevices.Items)
            {
                (item.Tag as IDaliRealDevice).IsSelected = item.IsSelected;
            }

            // Assign and de-assign enabling depends on the selection, so it is re-evaluated on
            // every change.
            this.SetEnabledStateOfButtons();

            if (tbBlinkSelected.IsChecked == true)
            {
                // Calling the handler again with the toggle checked sends a blink start for the
                // new selection.
                this.OnTbBlinkSelected_CheckChanged(tbBlinkSelected, e);
            }
        }

        /// <summary>
        /// Checked: the selected found devices blink; a failed start unchecks the toggle again
        /// without sending a stop. Unchecked: the blinking is stopped.
        /// </summary>
        private async void OnTbBlinkSelected_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Unchecked or indeterminate: send a stop for all EVGs.
            if (tbBlinkSelected.IsChecked != true)
            {
                await this.BlinkSelectedDaliRealDevices(EnumBlink.Stop);
            }
            else if ((await this.BlinkSelectedDaliRealDevices(EnumBlink.Start)).HasError)
            {
                // The start failed, so only the toggle is reset; no stop is sent for a blink that
                // never began.
                this.ResetBlinkSelected();
            }
        }

        private void OnLbRealDevices_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_ptDragStart = e.GetPosition(null);
        }

        /// <summary>
        /// Dragging the selected found devices hands them to the VirtualDevicesView as AssignData,
        /// which assigns them where they are dropped.
        /// </summary>
        private void OnLbRealDevices_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Movement without the left button held never starts a drag.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            Vector diff = m_ptDragStart - e.GetPosition(null);
            // Both offsets must stay below the system drag thresholds to ignore the move; with
            // thresholds of 4 pixels, moving 3 right and 2 down starts nothing, while moving 5
            // right starts a drag.
            if (Math.Abs(diff.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(diff.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            // Nothing is dragged when no found device is selected.
            var liRealDevices = lbRealDevices.SelectedItems.Cast<ListBoxItem>().Select(item => item.Tag as IDaliRealDevice).ToList();
            if (liRealDevices.Count == 0)
                return;

            // DoDragDrop runs until the drop ends; the data is keyed by the AssignData type so the
            // drop target can ask for it by that type.
            DragDrop.DoDragDrop(lbRealDevices, new DataObject(typeof(AssignData), new AssignData(liRealDevices)), DragDropEffects.Copy);
        }

        private void OnVirtualDevicesView_SelectedTreeViewItemChanged(object sender, SelectedTreeViewItemChangedEventArgs e)
        {
            this.SetEnabledStateOfButtons();
        }

        private void OnRealDevicesSearchProgressView_BtnCancelClick(object sender, RoutedEventArgs e)
        {
            // Both workers are checked, so the single Cancel button stops whichever of search or
            // commissioning is running.
            if (m_daliAssignmentManager.IsLoadDaliDevicesFromGatewayWorkerBusy())
            {
                m_daliAssignmentManager.DoCancelLoadDaliDevicesFromGateway();
            }

            if (m_daliAssignmentManager.IsCommissionDaliDevicesBusy())
            {
                m_daliAssignmentManager.DoCancelCommissionDaliDevices();
            }
        }

        private void OnRealDevicesSearchProgressView_BtnCloseClick(object sender, RoutedEventArgs e)
        {
            // The function ends only here, not in EndFunction, so the buttons stay disabled until
            // the user has seen the result and closed the progress view.
            this.HideRealDevicesSearchProgressView();

            m_fFunctionIsActive = false;
            this.SetEnabledStateOfButtons();
            this.FireEventFunctionCallIsActiveChanged(false);
        }

        private void OnAssignmentManager_LoadDaliDevicesComplete(object sender, LoadDaliDevicesFromEtsProjectCompleteEventArgs e)
        {
            // Events may arrive on a worker thread; Dispatcher.Invoke re-runs the same handler on
            // the UI thread and blocks the caller until it has run. The other manager handlers
            // below follow the same pattern.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, LoadDaliDevicesFromEtsProjectCompleteEventArgs>)OnAssignmentManager_LoadDaliDevicesComplete, sender, e);
                return;
            }

            this.UpdateDevicesViews();

            // A failed load disables the whole page; a later successful load enables it again.
            gridDaliSystemCommissioning.IsEnabled = (e.Error == null);
        }

        private void OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, ProgressChangedEventArgs>)OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChanged, sender, e);
                return;
            }

            // Progress reports whose UserState is not search progress are ignored.
            var progress = e.UserState as LoadDaliDevicesFromGatewayProgressEventArgs;
            if (progress == null)
                return;

            string sOldDevices = null;
            // A negative count means "not known yet" and leaves its label text null; with 12
            // devices in all and 3 new, the labels read "9" old and "3" new, while with all = -1
            // only "3" new is shown.
            if (progress.NumberOfAllDevices >= 0 && progress.NumberOfNewDevices >= 0)
            {
                sOldDevices = Convert.ToString(progress.NumberOfAllDevices - progress.NumberOfNewDevices);
            }

            string sNewDevices = null;
            if (progress.NumberOfNewDevices >= 0)
            {
                sNewDevices = Convert.ToString(progress.NumberOfNewDevices);
            }

            ucRealDevicesSearchProgressView.UpdateProgressLabels(progress.State, sOldDevices, sNewDevices);
        }

        /// <summary>
        /// Result is read only when the search neither failed nor was cancelled, as
        /// RunWorkerCompletedEventArgs.Result throws otherwise.
        /// </summary>
        private void OnAssignmentManager_LoadDaliDevicesFromGatewayComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RunWorkerCompletedEventArgs>)OnAssignmentManager_LoadDaliDevicesFromGatewayComplete, sender, e);
                return;
            }

            // Error is tested before Cancelled, so a failed search always shows the error image
            // with the exception message appended on a new line.
            if (e.Error != null)
            {
                m_log.Debug("{0}: Searching DALI devices failed: {1}", GetType().Name, e.Error.Message);
                this.EndFunction(false, Properties.Resources.sHintSearchDevicesFinishedError + Environment.NewLine + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                this.EndFunction(null, Properties.Resources.sHintSearchDevicesCanceled);
            }
            else
            {
                // Only a search that found at least one new device counts as success; a null
                // result or zero new devices ends with the yellow warning.
                var result = e.Result as LoadDaliRealDevicesFromGatewayWorkerResult;

                if (result != null && result.NewDaliRealDevices.Count > 0)
                {
                    this.EndFunction(true, Properties.Resources.sHintSearchDevicesFinishedOk);
                }
                else
                {
                    this.EndFunction(null, Properties.Resources.sHintSearchDevicesFinishedWarning);
                }
            }

            // Both lists are rebuilt after every outcome, including error and cancellation, since
            // some devices may have been loaded before it stopped.
            this.UpdateDevicesViews();
        }

        private void OnAssignmentManager_CommissionDaliDevicesProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, ProgressChangedEventArgs>)OnAssignmentManager_CommissionDaliDevicesProgressChanged, sender, e);
                return;
            }

            var progress = e.UserState as CommissionDaliDevicesProgressEventArgs;
            if (progress != null)
            {
                // The hint reads as the commissioning progress text followed by the current state
                // in square brackets.
                ucRealDevicesSearchProgressView.SetHintText(string.Format("{0} [{1}]", Properties.Resources.sHintCommissionDevicesProgress, progress.State));
            }
        }

        private void OnAssignmentManager_CommissionDaliDevicesComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RunWorkerCompletedEventArgs>)OnAssignmentManager_CommissionDaliDevicesComplete, sender, e);
                return;
            }

            if (e.Error != null)
            {
                m_log.Debug("{0}: Commissioning DALI devices failed: {1}", GetType().Name, e.Error.Message);
                this.EndFunction(false, Properties.Resources.sHintCommissionDevicesFinishedError + Environment.NewLine + e.Error.Message);
            }
            else if (e.Cancelled)
            {
                this.EndFunction(null, Properties.Resources.sHintCommissionDevicesCanceled);
            }
            else
            {
                // Commissioning has no "nothing to do" case here: any run without error or
                // cancellation ends as success.
                this.EndFunction(true, Properties.Resources.sHintCommissionDevicesFinishedOk);
            }

            this.UpdateDevicesViews();
        }

        private void OnAssignmentManager_AssignmentChanged(object sender, AssignmentChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, AssignmentChangedEventArgs>)OnAssignmentManager_AssignmentChanged, sender, e);
                return;
            }

            // Assignment changes are not rebuilt immediately but queued once on the dispatcher.
            this.ScheduleUpdateDevicesViews();
        }

        private void OnDaliDeviceManager_DaliDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, NotifyCollectionChangedEventArgs>)OnDaliDeviceManager_DaliDevicesChanged, sender, e);
                return;
            }

            this.ScheduleUpdateDevicesViews();
        }

        private void OnDaliRealDeviceManager_RealDeviceChanged(object sender, RealDeviceChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, RealDeviceChangedEventArgs>)OnDaliRealDeviceManager_RealDeviceChanged, sender, e);
                return;
            }

            // IsSelected changes come from this page's own selection handler; rebuilding the list
            // for them would redo it on every click. A null EventArgs is treated as a general
            // change and does refresh.
            if (e.EventArgs == null || e.EventArgs.PropertyName != nameof(IDaliBaseDevice.IsSelected))
            {
                this.ScheduleUpdateDevicesViews();
            }
        }

        private void OnDaliRealDeviceManager_CommissioningRequiredChanged(object sender, CommissioningRequiredChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, CommissioningRequiredChangedEventArgs>)OnDaliRealDeviceManager_CommissioningRequiredChanged, sender, e);
                return;
            }

            // The hint follows the manager's flag: visible when commissioning is required,
            // collapsed otherwise.
            this.ShowCommissioningRequired(e.IsCommissioningRequired);
        }

        private void OnDaliVirtualDeviceManager_VirtualDeviceChanged(object sender, VirtualDeviceChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, VirtualDeviceChangedEventArgs>)OnDaliVirtualDeviceManager_VirtualDeviceChanged, sender, e);
                return;
            }

            // Only the one tree item is updated instead of reloading the tree; changes without a
            // device or only of IsSelected are skipped.
            if (e.Device != null && (e.EventArgs == null || e.EventArgs.PropertyName != nameof(IDaliBaseDevice.IsSelected)))
            {
                ucVirtualDevicesView.UpdateTreeViewItemOfDaliVirtualDevice(e.Device);
            }
        }

        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action<object, FunctionCallIsActiveChangedEventArgs>)OnGatewayFunctions_FunctionCallIsActiveChanged, sender, e);
                return;
            }

            // Reports for other DALI systems are ignored, so a call on another system does not
            // disable this page.
            if (e.DaliSystem == m_eDaliSystem)
            {
                m_fGatewayFunctionCallIsActive = e.IsActive;
                this.SetEnabledStateOfButtons();
            }
        }

        #endregion

        #region Helper

        private bool GetPartialCommissioning()
        {
            return cbPartialCommissioning.IsChecked ?? false;
        }

        /// <summary>
        /// Shows the progress view in place of the found devices and disables the buttons until
        /// the user closes it.
        /// </summary>
        private void StartFunction(string _sHintText, bool _fShowNumberOfDevices, EnumDaliSystemFunctionIdDaliCommissioning _eFunctionId)
        {
            // The active flag, function id and buttons are set and the active call announced
            // before the progress view is shown.
            m_fFunctionIsActive = true;
            m_eFunctionId = _eFunctionId;
            this.SetEnabledStateOfButtons();
            this.FireEventFunctionCallIsActiveChanged(true);

            ucRealDevicesSearchProgressView.ClearProgressLabels();
            ucRealDevicesSearchProgressView.SetHintText(_sHintText);
            ucRealDevicesSearchProgressView.SetImageProgressToProgress();
            // The rotating image signals a running function; EndFunction freezes it and sets the
            // result image.
            ucRealDevicesSearchProgressView.RotateImageProgress();
            ucRealDevicesSearchProgressView.ShowInfoBlockDontClose();
            if (_fShowNumberOfDevices)
                ucRealDevicesSearchProgressView.ShowNumberOfDevicesControls();
            else
                ucRealDevicesSearchProgressView.HideNumberOfDevicesControls();
            // During the run only Cancel is usable; Close stays disabled until EndFunction enables
            // it.
            ucRealDevicesSearchProgressView.EnableBtnCancel();
            ucRealDevicesSearchProgressView.DisableBtnClose();

            // Hidden rather than Collapsed, so the list's area keeps its size while the progress
            // view covers it.
            gridRealDevices.Visibility = Visibility.Hidden;
            ucRealDevicesSearchProgressView.Show();
        }

        /// <summary>
        /// true: ready image; false: error image; null: yellow warning (cancelled or nothing new).
        /// </summary>
        private void EndFunction(bool? _fnSuccess, string _sHintText)
        {
            // m_fFunctionIsActive stays true here; the buttons are released when the user closes
            // the progress view.
            ucRealDevicesSearchProgressView.FreezeImageProgress();
            ucRealDevicesSearchProgressView.HideInfoBlockDontClose();
            ucRealDevicesSearchProgressView.DisableBtnCancel();

            if (_fnSuccess == true)
                ucRealDevicesSearchProgressView.SetImageProgressToReady();
            else if (_fnSuccess == false)
                ucRealDevicesSearchProgressView.SetImageProgressToError();
            else
                ucRealDevicesSearchProgressView.SetImageProgressToWarningYellow();

            ucRealDevicesSearchProgressView.SetHintText(_sHintText);
            ucRealDevicesSearchProgressView.EnableBtnClose();
        }

        /// <summary>
        /// Fired on the gateway functions of this DALI system, as the sensor page does for its search.
        /// </summary>
        private void FireEventFunctionCallIsActiveChanged(bool _fIsActive)
        {
            // The enum values are passed as int, identifying the commissioning function type and
            // which of its functions changed state.
            m_gatewayFunctions.GetDaliSystem(m_eDaliSystem).FireEventFunctionCallIsActiveChanged((int)EnumGatewayFunctionType.DaliSystemDaliCommissioning, (int)m_eFunctionId, _fIsActive);
        }

        /// <summary>
        /// For a start, the found devices selected now; for a stop, null (all EVGs).
        /// </summary>
        private Task<CallGatewayFunctionErrors> BlinkSelectedDaliRealDevices(EnumBlink _eBlink)
        {
            List<IDaliRealDevice> liSelectedDaliRealDevices = null;

            if (_eBlink == EnumBlink.Start)
            {
                liSelectedDaliRealDevices = new List<IDaliRealDevice>();
                // The manager fills the list passed by reference with the devices whose selection
                // it reports.
                m_daliRealDeviceManager.GetSelectedDaliRealDevices(ref liSelectedDaliRealDevices);
            }

            // The task completes with the gateway call's error information, which the toggle
            // handler checks for HasError.
            return m_gatewayFunctions.GetDaliSystem(m_eDaliSystem).BlinkSelectedDaliRealDevices(liSelectedDaliRealDevices, _eBlink);
        }

        /// <summary>
        /// Unchecks the toggle without its handler, so no stop is sent.
        /// </summary>
        private void ResetBlinkSelected()
        {
            // Setting IsChecked to false raises only Unchecked, so detaching that one handler for
            // the assignment is enough to suppress the stop.
            tbBlinkSelected.Unchecked -= OnTbBlinkSelected_CheckChanged;
            tbBlinkSelected.IsChecked = false;
            tbBlinkSelected.Unchecked += OnTbBlinkSelected_CheckChanged;
        }

        private void HideRealDevicesSearchProgressView()
        {
            ucRealDevicesSearchProgressView.Hide();
            gridRealDevices.Visibility = Visibility.Visible;
        }

        private void ShowCommissioningRequired(bool _fIsCommissioningRequired)
        {
            // Collapsed removes the hint from the layout when no commissioning is required.
            tbCommissioningRequired.Visibility = _fIsCommissioningRequired ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// "Blink selected" needs found devices, as the sensor page's "Identify selected" needs
        /// found sensors.
        /// </summary>
        private void SetEnabledStateOfButtons()
        {
            // Either flag disables everything: with no page function active but a gateway call
            // active for this system, all buttons are off.
            bool fEnable = !m_fFunctionIsActive && !m_fGatewayFunctionCallIsActive;

            btnSearchDevices.IsEnabled = fEnable;
            btnCommissioning.IsEnabled = fEnable;
            btnOptions.IsEnabled = fEnable;
            // Blinking needs at least one item in the found-device list.
            tbBlinkSelected.IsEnabled = fEnable && lbRealDevices.HasItems;
            btnAssign.IsEnabled = fEnable && m_daliAssignmentManager.CanAssignSelectedDevices();
            btnDeAssign.IsEnabled = fEnable && m_daliAssignmentManager.CanDeAssignSelectedDevices();
        }

        /// <summary>
        /// Assignments arrive while a drop or a command is still being handled, so the lists are
        /// rebuilt afterwards on the dispatcher.
        /// </summary>
        private void ScheduleUpdateDevicesViews()
        {
            // Coalesces bursts: five AssignmentChanged events raised during one drop queue a
            // single rebuild. The flag is cleared before the rebuild, so changes raised during it
            // schedule another one.
            if (m_fUpdateDevicesViewsPending)
                return;

            m_fUpdateDevicesViewsPending = true;

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                m_fUpdateDevicesViewsPending = false;
                this.UpdateDevicesViews();
            }));
        }

        /// <summary>
        /// The tree is reloaded first; the found-device list follows and ends by re-evaluating the
        /// buttons.
        /// </summary>
        private void UpdateDevicesViews()
        {
            ucVirtualDevicesView.ReloadDevicesView();
            this.UpdateRealDevicesView();
        }

        /// <summary>
        /// Lists the found devices by short address; a device's selection is kept from its
        /// IsSelected flag. Assigned devices are marked with the name of what they are assigned to:
        /// for a device in a group, the group of its container.
        /// </summary>
        private void UpdateRealDevicesView()
        {
            // Clearing and refilling the list would otherwise raise SelectionChanged for each
            // intermediate state, overwriting device IsSelected flags and, with blinking on,
            // sending blink starts.
            lbRealDevices.SelectionChanged -= OnLbRealDevices_SelectionChanged;

            lbRealDevices.Items.Clear();

            foreach (IDaliRealDevice realDevice in m_daliRealDeviceManager.GetEnumerableOfDaliRealDevicesOrderByShortAddress())
            {
                string sName = realDevice.Name;
                if (m_daliRealDeviceManager.UseProjectedName && !string.IsNullOrEmpty(realDevice.AssignedName))
                {
                    sName = realDevice.AssignedName;
                }

                // The short address is right-aligned to width 2, so address 5 gives " 5  "
                // followed by the name and address 12 gives "12  ".
                string sText = string.Format("{0,2}  {1}", realDevice.ShortAddress, sName);
                if (realDevice.IsAssigned)
                {
                    // Assigned devices get an arrow and a comma-separated list; a container is
                    // shown by the name of its DALI group instead of its own name.
                    sText += "  \u2192 " + string.Join(", ", realDevice.AssignedVirtualDevices.Select(vd => vd is IDaliRealDeviceContainer container ? container.DaliGroup.Name : vd.Name));
                }

                var item = new ListBoxItem { Content = sText, Tag = realDevice };
                lbRealDevices.Items.Add(item);
                // The list selection is rebuilt from the device's IsSelected flag while
                // SelectionChanged is detached, so the flags are not written back.
                item.IsSelected = realDevice.IsSelected;
            }

            lbRealDevices.SelectionChanged += OnLbRealDevices_SelectionChanged;

            // HasItems and the selection have changed, so Blink, Assign and De-assign enabling is
            // re-evaluated.
            this.SetEnabledStateOfButtons();
        }

        #endregion
    }
}
