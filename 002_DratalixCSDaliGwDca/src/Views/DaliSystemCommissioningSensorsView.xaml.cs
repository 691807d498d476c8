using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Properties;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;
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

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaktionslogik für DaliSystemCommissioningSensorsView.xaml
    /// </summary>
	public partial class DaliSystemCommissioningSensorsView : UserControl, IDisposable, INotifyPropertyChanged, ICanFireNavigateToViewCalledEvent, ICanFireUseProjectedNameChangedEvent, ICanFireDebugMsgEvent
	{
		#region Eigenschaften

		/// <summary>
		/// Bound by the XAML as MinWidth of both outer grid columns, so each list keeps at least
		/// 190 device-independent pixels while the middle button column sizes to its content.
		/// </summary>
		public double ColumnMinWidth => dCOLUMN_MIN_WIDTH;

		/// <summary>
		/// Reads and writes the Identify selected toggle directly. Setting it leaves the toggle's
		/// Checked and Unchecked handlers attached, so a change is passed on to the real-sensor
		/// view just as a click would be; InitIdentifySelected is the path that changes the toggle
		/// without that effect.
		/// </summary>
		public bool IdentifySelected
		{
			get { return GetIdentifySelected(); }
			set { SetIdentifySelected(value); }
		}

		/// <summary>
		/// Reported by the real-sensor view; when this is true and the toggle is switched off, the
		/// buttons are disabled first while identification winds down.
		/// </summary>
		public bool IdentifyingOfSelectedDaliRealSensorsIsActive => ucRealSensorsView.IdentifyingOfSelectedDaliRealSensorsIsActive;

		/// <summary>
		/// Taken from the real-sensor manager in Init; until then it holds the constructor default
		/// Dali1. It selects the per-system settings in the database, the gateway functions object
		/// used to fire events, and the prefix of debug messages.
		/// </summary>
		public EnumDaliSystem DaliSystem => m_eDaliSystem;

		/// <summary>
		/// Bound to the "&lt;" and "&gt;" buttons through DataContext = this; both commands are
		/// null until Init creates them on the assignment manager.
		/// </summary>
		public ICommand ActionAssignInstanceToContainer => m_actionAssignInstanceToContainer;

		public ICommand ActionDeAssignInstanceFromContainer => m_actionDeAssignInstanceFromContainer;

		/// <summary>
		/// Used by the DALI Reset menu item: its CanExecute decides whether the item is enabled
		/// each time the options menu opens, and DoDaliReset executes it after identification has
		/// been stopped.
		/// </summary>
		public ICommand CommandCallResetDaliSensors => m_cmdCallResetDaliSensors;

		/// <summary>
		/// Raises PropertyChanged only when the value really changes, so repeated collection events
		/// with the same outcome send no notification. It is refreshed from the real-sensor manager
		/// whenever its sensor collection changes.
		/// </summary>
		public bool HasFoundDaliRealSensors
		{
			get
			{
				return m_fHasFoundDaliRealSensors;
			}
			set
			{
				if (m_fHasFoundDaliRealSensors != value)
				{
					m_fHasFoundDaliRealSensors = value;
					
					// inform property changed: "HasFoundDaliRealSensors"
					RaisePropertyChanged("HasFoundDaliRealSensors");
				}
			}
		}

		/// <summary>
		/// A search counts as active while either the local flag is set or the real-sensor manager
		/// reports its gateway load worker busy, so the worker check can keep it active even when
		/// the flag is false. The setter only stores the flag; callers must run the enable gates
		/// themselves afterwards.
		/// </summary>
		private bool FunctionIsActiveSearchDaliSensors
		{
			get { return (m_fFunctionIsActiveSearchDaliSensors || m_daliRealSensorManager.IsLoadDaliSensorsFromGatewayWorkerBusy()); }
			set
			{
				if (m_fFunctionIsActiveSearchDaliSensors != value)
				{
					m_fFunctionIsActiveSearchDaliSensors = value;
				}
			}
		}

		/// <summary>
		/// The single value the enable gates consult; the sensor search is the only gateway
		/// function it takes into account.
		/// </summary>
		private bool IsDaliGatewayFunctionInProgress => FunctionIsActiveSearchDaliSensors;

		#endregion

		#region Ereignisse

		/// <summary> signalize a changed View Model property </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		// Ereignis: Aufruf eines Navigationstasks
		#region -->> NavigateToViewCalled

		/// <summary> used to fire event <see cref="NavigateToViewCalled"/> </summary>
		public event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;

		#endregion
		// Ereignis: Ändern der Flagge FlagUseProjectName
		#region -->> FlagUseProjectNameChanged

		/// <summary> used to fire event <see cref="UseProjectedNameChanged"/> </summary>
		public event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;

		#endregion

		#region DebugMessageEvent

		/// <summary> Indicates that a debug message was raised. </summary>
		public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

		#endregion

		#endregion

		#region Felder

		private double dCOLUMN_MIN_WIDTH = 190.0;

		/// <summary>
		/// Set once Dispose has run; a second Dispose call then returns at once.
		/// </summary>
		private bool m_fDisposed;

		private ILogger m_log;

		private IDatabaseManager m_databaseManager;

		private IDeviceCommunication m_deviceCommunication;
		private IGatewayFunctions m_gatewayFunctions;

		private IDaliSensorChannelManager m_daliSensorChannelManager;

		private IDaliRealSensorManager m_daliRealSensorManager;
		private IDaliSensorAssignmentManager m_daliSensorAssignmentManager;

		private EnumDaliSystem m_eDaliSystem;

		private bool m_fHasFoundDaliRealSensors;

		/// <summary>
		/// Set to true when a gateway search starts and back to false only when the user closes the
		/// progress view, so controls stay disabled while the finished result is still on screen.
		/// </summary>
		private bool m_fFunctionIsActiveSearchDaliSensors;

		/// <summary>
		/// The commands act on the assignment manager; the CommandExecuted events of unassign and
		/// reset let this view reload its lists afterwards.
		/// </summary>
		private ICommand m_actionAssignInstanceToContainer;
		private ICommand m_actionDeAssignInstanceFromContainer;
		private ICommand m_cmdCallResetDaliSensors;

		#endregion

		#region Konstruktoren und Destruktoren

		/// <summary>
		/// Only wires the XAML and clears the fields. DataContext = this lets the XAML command
		/// bindings on the assign buttons find the command properties. All managers stay null and
		/// no event handler is attached until Init runs.
		/// </summary>
		public DaliSystemCommissioningSensorsView()
		{
			InitializeComponent();

			DataContext = this;

			m_fDisposed = false;

			m_log = null;

			m_databaseManager = null;

			m_deviceCommunication = null;
			m_gatewayFunctions = null;

			m_daliSensorChannelManager = null;

			m_daliRealSensorManager = null;
			m_daliSensorAssignmentManager = null;

			m_eDaliSystem = EnumDaliSystem.Dali1;

			m_fHasFoundDaliRealSensors = false;

			m_fFunctionIsActiveSearchDaliSensors = false;

			m_actionAssignInstanceToContainer = null;
			m_actionDeAssignInstanceFromContainer = null;
			m_cmdCallResetDaliSensors = null;
		}

		/// <summary> Disposed this instance </summary>
		public void Dispose()
		{
			// Runs the full cleanup, then tells the garbage collector that no finalization is
			// needed for this instance.
			Dispose(true);
			// no need to call its finalizer anymore
			GC.SuppressFinalize(this);
		}

		/// <summary> Disposed this instance </summary>
		protected virtual void Dispose(Boolean _fDisposing)
		{
			// With _fDisposing true it disposes the real-sensor view and detaches every handler
			// attached in Init, so the managers and gateway functions no longer reference this
			// view. Each manager unregister helper returns on null, so disposing a view whose Init
			// never ran only detaches handlers that were never attached, which does nothing.
			if (m_fDisposed)
				return;

			if (_fDisposing)
			{
				ucRealSensorsView.Dispose();
	
				UnregisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);
				UnregisterEventHandlerOfAssignmentManager(m_daliSensorAssignmentManager);
				UnregisterEventHandlerOfDaliRealSensorManager(m_daliRealSensorManager);
				UnregisterEventHandlerOfDaliSensorChannelManager(m_daliSensorChannelManager);

				UnregisterEventHandler();
				UnregisterEventHandlerOfSensorChannelsView(ucSensorChannelsView);
			}

			m_fDisposed = true;
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Reads from the device parameters whether sensors are switched on for this DALI system;
		/// needs the database manager from Init.
		/// </summary>
		private Boolean AreDaliSensorsEnabled()
		{
			return m_databaseManager.DeviceParameters.AreDaliSensorsEnabled(m_eDaliSystem);
		}

		private void EnableDaliSystemViewDependendOnEnabledDaliSensors()
		{
			Boolean fEnableControls = this.AreDaliSensorsEnabled();

			this.EnableControlsDependendOnEnabledDaliSensors(fEnableControls);
		}

		/// <summary>
		/// Swaps the left cell between the channel list and the info view, and enables the
		/// real-sensor list and all buttons only when sensors are enabled. Buttons still pass
		/// through the in-progress gates, so true does not enable them while a search runs.
		/// </summary>
		private void EnableControlsDependendOnEnabledDaliSensors(Boolean _fAreDaliSensorsEnabled)
		{
			if (!_fAreDaliSensorsEnabled)
			{
				HideSensorChannelsView();
				ShowSensorsInfoView();
			}
			else
			{
				HideSensorsInfoView();
				ShowSensorChannelsView();
			}

			Boolean fEnable = _fAreDaliSensorsEnabled;

			ucRealSensorsView.IsEnabled = fEnable;

			SetEnabledStateOfAllButtons(fEnable);
		}
		
		private void EnableUiControls(bool _fIsEnabled)
		{
			SetEnabledStateOfAllButtons(_fIsEnabled);
		}

		/// <summary>
		/// Used when loading from the project failed: the info view shows the error text with the
		/// red warning image in place of the channel list, and the real-sensor list and every
		/// button stay disabled until a later successful load enables them again.
		/// </summary>
		private void HandleErrorLoadingDaliSensorsFromEtsProject(Exception _ex)
		{
			HideSensorChannelsView();
			ShowSensorsInfoView(_ex);

			ucRealSensorsView.IsEnabled = false;

			SetEnabledStateOfAllButtons(false);
		}

		/// <summary>
		/// Must run before anything else uses the view, since the fields, handlers and commands set
		/// here are what every other method relies on.
		/// </summary>
		public void Init(ILogger _log, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, IDaliSensorChannelManager _daliSensorChannelManager, IDaliRealSensorManager _daliRealSensorManager, IDaliSensorAssignmentManager _daliSensorAssignmentManager)
		{
			// Every dependency is required; a null throws before anything is stored or subscribed,
			// so the view is left as the constructor made it.
			if (_log == null)
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
			if (_databaseManager == null)
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
			if (_deviceCommunication == null)
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));
			if (_daliSensorChannelManager == null)
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSensorChannelManager)));
			if (_daliRealSensorManager == null)
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealSensorManager)));
			if (_daliSensorAssignmentManager == null)
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSensorAssignmentManager)));

			_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

			this.m_log = _log;
			this.m_databaseManager = _databaseManager;

			this.m_deviceCommunication = _deviceCommunication;
			// The gateway functions object comes from the device communication; its events are
			// attached right away so connection and function state changes reach this view.
			this.m_gatewayFunctions = _deviceCommunication.GatewayFunctions;
			this.RegisterEventHandlerOfGatewayFunctions(this.m_gatewayFunctions);

			this.m_daliSensorChannelManager = _daliSensorChannelManager;

			this.m_daliRealSensorManager = _daliRealSensorManager;
			this.m_daliSensorAssignmentManager = _daliSensorAssignmentManager;

			// The DALI system comes from the real-sensor manager and is then used for the database
			// settings, the reset command and every gateway lookup in this view.
			this.m_eDaliSystem = m_daliRealSensorManager.DaliSystem;

			// Each manager is initialised before this view subscribes to it, so events raised
			// during the manager's own Init are not received here.
			this.m_daliSensorAssignmentManager.Init();
			this.RegisterEventHandlerOfAssignmentManager(m_daliSensorAssignmentManager);

			this.RegisterEventHandlerOfDaliSensorChannelManager(m_daliSensorChannelManager);

			this.m_daliRealSensorManager.Init(m_deviceCommunication);
			this.RegisterEventHandlerOfDaliRealSensorManager(m_daliRealSensorManager);

			// The commands are built after the managers are ready and before InitControls, because
			// the channel list receives the unassign command in its Init.
			this.m_actionAssignInstanceToContainer = new AssignRealSensorInstanceToContainerCommand(m_daliSensorAssignmentManager);
			(m_actionAssignInstanceToContainer as AssignRealSensorInstanceToContainerCommand).CommandExecuted += OnAssignInstanceToContainer_CommandExecuted;

			this.m_actionDeAssignInstanceFromContainer = new DeAssignRealSensorInstanceFromContainerCommand(m_daliSensorAssignmentManager);
			(m_actionDeAssignInstanceFromContainer as DeAssignRealSensorInstanceFromContainerCommand).CommandExecuted += OnDeAssignInstanceFromContainer_CommandExecuted;
			RaisePropertyChanged(string.Empty); // the buttons' Command bindings read both commands again

			this.m_cmdCallResetDaliSensors = new CallResetDaliSensorsCommand(m_gatewayFunctions, m_eDaliSystem, m_databaseManager, m_daliSensorAssignmentManager, m_daliRealSensorManager);
			(m_cmdCallResetDaliSensors as CallResetDaliSensorsCommand).CommandExecuted += OnCallResetDaliSensors_CommandExecuted;

			// Runs last: it reads the option flags from the database and initialises the child
			// views with the fields set above.
			this.InitControls();

			_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
		}

		/// <summary>
		/// The UI handlers are attached before InitContextMenuOptions sets the check boxes, so a
		/// stored true raises Checked and runs the same code as a click: it writes the flag back
		/// and, for the projected name, reloads both lists and fires UseProjectedNameChanged. The
		/// closing show/hide calls leave both lists visible; the info view replaces the channel
		/// list later only when a load reports disabled sensors or an error.
		/// </summary>
		private void InitControls()
		{
			RegisterEventHandler();

			InitSensorsInfoView();
			InitSensorChannelsView();
			InitRealSensorsView();

			InitContextMenuOptions();
			SetEnabledStateOfIdentifySelectedControls(true);

			HideSensorsInfoView();
			HideRealSensorsSearchProgressView();
			ShowSensorChannelsView();
			ShowRealSensorsView();
		}

		private void OnAssignInstanceToContainer_CommandExecuted(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// After an unassign both lists are reloaded and the identify toggle is re-evaluated.
		/// </summary>
		private void OnDeAssignInstanceFromContainer_CommandExecuted(object sender, EventArgs e)
		{
			this.UpdateSensorsViews();
		}

		private void OnCallResetDaliSensors_CommandExecuted(object sender, EventArgs e)
		{
			UpdateSensorsViews();
		}

		/// <summary>
		/// Full refresh: the real-sensor list is reloaded first, which also switches identification
		/// off when no sensor can be identified any more, then the channel list; finally the
		/// toggle's enabled state is recomputed, still subject to CanIdentifySelected and the
		/// in-progress gate.
		/// </summary>
		private void UpdateSensorsViews()
		{
			UpdateRealSensorsView();
			UpdateSensorChannelsView();

			SetEnabledStateOfIdentifySelectedControls(true);
		}

		/// <summary>
		/// Every Register helper first runs its Unregister counterpart; removing a handler that is
		/// not attached does nothing, so calling a Register helper twice still leaves exactly one
		/// subscription and no handler runs twice per event.
		/// </summary>
		private void RegisterEventHandler()
		{
			UnregisterEventHandler();

			btnSearchSensors.Click += OnBtnSearchSensors_Click;

			ucRealSensorsView.DebugMessageEvent += OnDebugMessageEvent;
			ucSensorChannelsView.DebugMessageEvent += OnDebugMessageEvent;

			RegisterEventHandlerOfTbIdentifySelected();
			RegisterEventHandlerOfMnuOptions();
			RegisterEventHandlerOfSensorsInfoView();
			RegisterEventHandlerOfRealSensorsSearchProgressView();
		}

		private void UnregisterEventHandler()
		{
			btnSearchSensors.Click -= OnBtnSearchSensors_Click;

			ucRealSensorsView.DebugMessageEvent -= OnDebugMessageEvent;
			ucSensorChannelsView.DebugMessageEvent -= OnDebugMessageEvent;

			UnregisterEventHandlerOfTbIdentifySelected();
			UnregisterEventHandlerOfMnuOptions();
			UnregisterEventHandlerOfSensorsInfoView();
			UnregisterEventHandlerOfRealSensorsSearchProgressView();
		}

		/// <summary>
		/// The options button opens its menu from a left click and from the context-menu gesture;
		/// the check boxes inside the menu items store the flags, and the DALI Reset item starts a
		/// reset.
		/// </summary>
		private void RegisterEventHandlerOfMnuOptions()
		{
			UnregisterEventHandlerOfMnuOptions();

			btnOptions.Click += OnBtnOptions_Click;
			btnOptions.ContextMenuOpening += OnBtnOptions_ContextMenuOpening;

			cbPartialCommissioning.Checked += CbPartialCommissioning_Checked;
			cbPartialCommissioning.Unchecked += CbPartialCommissioning_Unchecked;

			cbUseProjectedName.Checked += CbUseProjectedName_Checked;
			cbUseProjectedName.Unchecked += CbUseProjectedName_Unchecked;

			mnuiDaliReset.Click += OnMenuItemDaliReset_Click;
		}

		private void UnregisterEventHandlerOfMnuOptions()
		{
			btnOptions.Click -= OnBtnOptions_Click;
			btnOptions.ContextMenuOpening -= OnBtnOptions_ContextMenuOpening;

			cbPartialCommissioning.Checked -= CbPartialCommissioning_Checked;
			cbPartialCommissioning.Unchecked -= CbPartialCommissioning_Unchecked;

			cbUseProjectedName.Checked -= CbUseProjectedName_Checked;
			cbUseProjectedName.Unchecked -= CbUseProjectedName_Unchecked;

			mnuiDaliReset.Click -= OnMenuItemDaliReset_Click;
		}

		private void RegisterEventHandlerOfTbIdentifySelected()
		{
			UnregisterEventHandlerOfTbIdentifySelected();

			tbIdentifySelected.Checked += OnTbIdentifySelected_CheckChanged;
			tbIdentifySelected.Unchecked += OnTbIdentifySelected_CheckChanged;
		}

		private void UnregisterEventHandlerOfTbIdentifySelected()
		{
			tbIdentifySelected.Checked -= OnTbIdentifySelected_CheckChanged;
			tbIdentifySelected.Unchecked -= OnTbIdentifySelected_CheckChanged;
		}
        
		/// <summary>
		/// Subscribes to the assignment manager's load-complete event and to both gateway load
		/// events, which drive the progress view during a search.
		/// </summary>
		private void RegisterEventHandlerOfAssignmentManager(IDaliSensorAssignmentManager _assignmentManager)
		{
			if (_assignmentManager == null)
				return;
		
			UnregisterEventHandlerOfAssignmentManager(_assignmentManager);

			_assignmentManager.SensorAssignmentChanged += OnAssignmentManager_SensorAssignmentChanged;

			_assignmentManager.LoadDaliSensorsCompleteEvent += OnAssignmentManager_LoadDaliSensorsComplete;
			_assignmentManager.LoadDaliSensorsFromGatewayCompleteEvent += OnAssignmentManager_LoadDaliSensorsFromGatewayComplete;
			_assignmentManager.LoadDaliSensorsFromGatewayProgressChangedEvent += OnAssignmentManager_LoadDaliSensorsFromGatewayProgressChanged;
		}

		private void UnregisterEventHandlerOfAssignmentManager(IDaliSensorAssignmentManager _assignmentManager)
		{
			if (_assignmentManager == null)
				return;

			_assignmentManager.SensorAssignmentChanged -= OnAssignmentManager_SensorAssignmentChanged;

			_assignmentManager.LoadDaliSensorsCompleteEvent -= OnAssignmentManager_LoadDaliSensorsComplete;
			_assignmentManager.LoadDaliSensorsFromGatewayCompleteEvent -= OnAssignmentManager_LoadDaliSensorsFromGatewayComplete;
			_assignmentManager.LoadDaliSensorsFromGatewayProgressChangedEvent -= OnAssignmentManager_LoadDaliSensorsFromGatewayProgressChanged;
		}

		/// <summary>
		/// Gateway events report running function calls and sequences, connection errors and
		/// function errors; the handlers below disable controls or switch identification off
		/// accordingly.
		/// </summary>
		private void RegisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
		{
			if (_gatewayFunctions == null)
				return;

			UnregisterEventHandlerOfGatewayFunctions(_gatewayFunctions);

			_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;

			_gatewayFunctions.FunctionSequenceIsActiveChanged += OnGatewayFunctions_FunctionSequenceIsActiveChanged;

			_gatewayFunctions.UpdateConnectionState += OnGatewayFunctions_UpdateConnectionState;

			_gatewayFunctions.UpdateGatewayFunctionState += OnGatewayFunctions_UpdateGatewayFunctionState;
		}

		private void UnregisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
		{
			if (_gatewayFunctions == null)
				return;

			_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
			_gatewayFunctions.FunctionSequenceIsActiveChanged -= OnGatewayFunctions_FunctionSequenceIsActiveChanged;
			_gatewayFunctions.UpdateConnectionState -= OnGatewayFunctions_UpdateConnectionState;
			_gatewayFunctions.UpdateGatewayFunctionState -= OnGatewayFunctions_UpdateGatewayFunctionState;
		}

		private void RegisterEventHandlerOfSensorsInfoView()
		{
			UnregisterEventHandlerOfSensorsInfoView();

			ucSensorsInfoView.InfoActionCalled += OnSensorsInfoView_InfoActionCalled;
		}

		private void UnregisterEventHandlerOfSensorsInfoView()
		{
			ucSensorsInfoView.InfoActionCalled -= OnSensorsInfoView_InfoActionCalled;
		}

		private void RegisterEventHandlerOfRealSensorsSearchProgressView()
		{
			UnregisterEventHandlerOfRealSensorsSearchProgressView();

			ucRealSensorsSearchProgressView.BtnCloseClick += OnUcRealSensorsSearchProgressView_BtnCloseClick;
			ucRealSensorsSearchProgressView.BtnCancelClick += OnUcRealSensorsSearchProgressView_BtnCancelClick;
		}

		private void UnregisterEventHandlerOfRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.BtnCloseClick -= OnUcRealSensorsSearchProgressView_BtnCloseClick;
			ucRealSensorsSearchProgressView.BtnCancelClick -= OnUcRealSensorsSearchProgressView_BtnCancelClick;
		}

		private void RegisterEventHandlerOfDaliRealSensorManager(IDaliRealSensorManager _sensorManager)
		{
			if (_sensorManager == null)
				return;

			UnregisterEventHandlerOfDaliRealSensorManager(_sensorManager);

			_sensorManager.DaliSensorsChanged += OnDaliRealSensorManager_DaliSensorsChanged;
			_sensorManager.RealSensorChanged += OnDaliRealSensorManager_RealSensorChanged;
			_sensorManager.RealSensorInstanceChanged += OnDaliRealSensorManager_RealSensorInstanceChanged;
		}

		private void UnregisterEventHandlerOfDaliRealSensorManager(IDaliRealSensorManager _sensorManager)
		{
			if (_sensorManager == null)
				return;

			_sensorManager.DaliSensorsChanged -= OnDaliRealSensorManager_DaliSensorsChanged;
			_sensorManager.RealSensorChanged -= OnDaliRealSensorManager_RealSensorChanged;
			_sensorManager.RealSensorInstanceChanged -= OnDaliRealSensorManager_RealSensorInstanceChanged;
		}

		private void RegisterEventHandlerOfSensorChannelsView(SensorChannelsView _sensorChannelsView)
		{
			if (_sensorChannelsView == null)
				return;

			UnregisterEventHandlerOfSensorChannelsView(_sensorChannelsView);

			ucSensorChannelsView.SelectedTreeViewItemChanged += OnSensorChannelsView_SelectedTreeViewItemChanged;
		}

		private void UnregisterEventHandlerOfSensorChannelsView(SensorChannelsView _sensorChannelsView)
		{
			if (_sensorChannelsView == null)
				return;

			ucSensorChannelsView.SelectedTreeViewItemChanged -= OnSensorChannelsView_SelectedTreeViewItemChanged;
		}

		/// <summary>
		/// The routed event carries no old value, so the previous state is taken as the opposite of
		/// the new one: Checked implies it was false. For partial commissioning the inferred value
		/// is passed on but not used further.
		/// </summary>
		private void CbPartialCommissioning_Checked(object sender, RoutedEventArgs e)
		{
			var checkBox = sender as CheckBox;

			Boolean fOldUseProjectedName = false;

			OnCbPartialCommissioning_CheckedChanged(checkBox, e, fOldUseProjectedName);
		}

		private void CbPartialCommissioning_Unchecked(object sender, RoutedEventArgs e)
		{
			var checkBox = sender as CheckBox;

			Boolean fOldUseProjectedName = true;

			OnCbPartialCommissioning_CheckedChanged(checkBox, e, fOldUseProjectedName);
		}

		/// <summary>
		/// Same inference as for partial commissioning: Checked means old false and new true,
		/// Unchecked the reverse, so SetFlagUseProjectedName always sees a change and passes it on.
		/// </summary>
		private void CbUseProjectedName_Checked(object sender, RoutedEventArgs e)
		{
			var checkBox = sender as CheckBox;

			Boolean fOldUseProjectedName = false;

			OnCbUseProjectedName_CheckedChanged(checkBox, e, fOldUseProjectedName);
		}

		private void CbUseProjectedName_Unchecked(object sender, RoutedEventArgs e)
		{
			var checkBox = sender as CheckBox;

			Boolean fOldUseProjectedName = true;

			OnCbUseProjectedName_CheckedChanged(checkBox, e, fOldUseProjectedName);
		}

		/// <summary>
		/// An indeterminate (null) check state counts as false. Propagation happens only when the
		/// new value differs from the given old one: both lists get the flag and reload, then
		/// UseProjectedNameChanged informs listeners outside this view. Example: unchecking gives
		/// old true and new false, so all three steps run.
		/// </summary>
		private void SetFlagUseProjectedName(CheckBox _checkBox, Boolean _fOldUseProjectedName)
		{
			Boolean fUseProjectedName = _checkBox.IsChecked ?? false;

			// check flag
			if (fUseProjectedName != _fOldUseProjectedName)
			{
				// change flag UseProjectedName
				SetFlagUseProjectedNameInDaliRealSensorsView(fUseProjectedName);
				SetFlagUseProjectedNameInDaliSensorChannelsView(fUseProjectedName);

				FireEventUseProjectedNameChanged(fUseProjectedName);
			}
		}
        
		/// <summary>
		/// The real-sensor list is rebuilt with the new naming; if the identify toggle is on, the
		/// view is then asked to start identifying all sensors again, without waiting for the
		/// returned task.
		/// </summary>
		private void SetFlagUseProjectedNameInDaliRealSensorsView(Boolean _fUseProjectedName)
		{
			ucRealSensorsView.UseProjectedName = _fUseProjectedName;

			ucRealSensorsView.ReloadSensorsView();

			if (IsIdentifySelected())
			{
				StartIdentifyingOfAllDaliRealSensorsIfIsActive();
			}
		}

		private void SetFlagUseProjectedNameInDaliSensorChannelsView(Boolean _fUseProjectedName)
		{
			ucSensorChannelsView.UseProjectedName = _fUseProjectedName;

			ucSensorChannelsView.ReloadSensorChannelsView();
		}

		/// <summary>
		/// Manager events may arrive on a worker thread; the handler re-invokes itself
		/// synchronously on the UI dispatcher and returns, so the code below always runs on the UI
		/// thread.
		/// </summary>
		private void OnDaliRealSensorManager_RealSensorChanged(object sender, RealSensorChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, RealSensorChangedEventArgs>) OnDaliRealSensorManager_RealSensorChanged, sender, e);
				return;
			}

			IDaliRealSensor realSensor = e.Sensor;

			// Only changes to Name, AssignedName or AssignmentState alter what the lists show. A
			// sensor change refreshes that sensor's node in the real-sensor list and then the
			// channel-list container of each of its instances.
			if (e.EventArgs.PropertyName == "Name" ||
				e.EventArgs.PropertyName == "AssignedName" ||
				e.EventArgs.PropertyName == "AssignmentState")
			{
				UpdateSensorInRealSensorsView(realSensor);
				UpdateContainersInSensorChannelsView(realSensor.SensorInstances);
			}
		}

		private void OnDaliRealSensorManager_RealSensorInstanceChanged(object sender, RealSensorInstanceChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, RealSensorInstanceChangedEventArgs>) OnDaliRealSensorManager_RealSensorInstanceChanged, sender, e);
				return;
			}

			IDaliRealSensorInstance realSensorInstance = e.SensorInstance;

			// Instance changes are filtered to Name and AssignmentState and refresh one instance
			// node and its one container in the channel list.
			if (e.EventArgs.PropertyName == "Name" ||
				e.EventArgs.PropertyName == "AssignmentState")
			{
				UpdateSensorInstanceInRealSensorsView(realSensorInstance);
				UpdateContainerInSensorChannelsView(realSensorInstance);
			}
		}

		private void InitSensorsInfoView()
		{
			// The info view starts with empty texts; the hint text and image are set by the
			// Prepare methods just before it is shown.
			ucSensorsInfoView.Init(m_log, String.Empty, String.Empty);
		}

		/// <summary>
		/// Picks the info image and the resource text used when sensors are disabled for this
		/// system.
		/// </summary>
		private void PrepareSensorsInfoViewForInfoDisabledDaliSensors()
		{
			var sHintInfoText = Properties.Resources.sHintInfoDisabledDaliSensors;

			this.PrepareSensorsInfoViewForInfoDisabledDaliSensors(sHintInfoText);
		}

		private void PrepareSensorsInfoViewForInfoDisabledDaliSensors(string _sHintInfoText)
		{
			ucSensorsInfoView.SetImageToInfo();

			PrepareSensorsInfoView(_sHintInfoText);
		}

		/// <summary>
		/// Picks the red warning image and the resource text used when loading the channels from
		/// the project failed.
		/// </summary>
		private void PrepareSensorsInfoViewForError()
		{
			var sHintInfoText = Properties.Resources.sHintInfoErrorLoadingDaliSensorChannelsFromEtsProject;

			this.PrepareSensorsInfoViewForError(sHintInfoText);
		}

		private void PrepareSensorsInfoViewForError(string _sHintInfoText)
		{
			ucSensorsInfoView.SetImageToWarningRed();

			PrepareSensorsInfoView(_sHintInfoText);
		}

		/// <summary>
		/// Shared by both info states: sets the text and hides the info action button, so in these
		/// states the info view shows no action button.
		/// </summary>
		private void PrepareSensorsInfoView(string _sHintInfoText)
		{
			ucSensorsInfoView.SetHintInfoText(_sHintInfoText);
			ucSensorsInfoView.HideBtnInfoAction();
		}

		private void InitRealSensorsView()
		{
			ucRealSensorsView.Init(m_log, m_deviceCommunication, m_daliRealSensorManager);
		}

		/// <summary>
		/// The unassign command is passed in so the channel list can run it itself; its
		/// selection-change handler is attached after its Init.
		/// </summary>
		private void InitSensorChannelsView()
		{
			ucSensorChannelsView.Init(m_log, m_daliSensorChannelManager, m_daliSensorAssignmentManager, m_actionDeAssignInstanceFromContainer);

			RegisterEventHandlerOfSensorChannelsView(ucSensorChannelsView);
		}

		/// <summary>
		/// Setting IsChecked raises Checked or Unchecked only when the stored value differs from
		/// the current state; see InitControls for what those handlers then do.
		/// </summary>
		private void InitContextMenuOptions()
		{
			cbPartialCommissioning.IsChecked = ReadFlagPartialCommissioningFromDatabase();
			cbUseProjectedName.IsChecked = ReadFlagUseProjectedNameFromDatabase();
		}

		/// <summary>
		/// Called on every menu open, so the DALI Reset item reflects the reset command's current
		/// CanExecute; the other two items are always enabled and visible.
		/// </summary>
		private void InitContextMenuItemsOptions()
		{
			// "Partial commissioning"
			mnuiPartialCommissioning.IsEnabled = true;
			mnuiPartialCommissioning.Visibility = System.Windows.Visibility.Visible;

			// "Name projiziert anzeigen"
			mnuiUseProjectedName.IsEnabled = true;
			mnuiUseProjectedName.Visibility = System.Windows.Visibility.Visible;

			// "DALI Reset"
			mnuiDaliReset.IsEnabled = CommandCallResetDaliSensors.CanExecute(null);
			mnuiDaliReset.Visibility = System.Windows.Visibility.Visible;
		}

		private void UpdateContextMenuOptionsCheckBoxes()
		{
		}

		private void OnSensorChannelsView_SelectedTreeViewItemChanged(object sender, SelectedTreeViewItemChangedEventArgs e)
		{
		}

		/// <summary>
		/// Reacts to every gateway function call: while one is active all buttons are disabled, and
		/// when it ends they are asked to enable again if DALI sensors are enabled, still
		/// subject to the search gate. Only
		/// events that name a DALI system and have function type DaliSystemDaliCommissioning are examined further; their
		/// FunctionId is read as a commissioning function id, and when ResetDaliControlDevices
		/// finishes both lists are reloaded.
		/// </summary>
		private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, FunctionCallIsActiveChangedEventArgs>) OnGatewayFunctions_FunctionCallIsActiveChanged, sender, e);

				return;
			}

			var sDebugMsg = "FunctionCallIsActiveChanged - IsActive = " + e.IsActive;
			LogDebugMsg(sDebugMsg);
				
			EnableUiControls(!e.IsActive && AreDaliSensorsEnabled());
			
			if (e.DaliSystem != null && e.FunctionType == (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning)
			{
				var eFunctionIdDaliCommissioning = (EnumDaliSystemFunctionIdDaliCommissioning)e.FunctionId;

				if (!e.IsActive)
				{
					if (eFunctionIdDaliCommissioning == EnumDaliSystemFunctionIdDaliCommissioning.ResetDaliControlDevices)
					{
						UpdateRealSensorsView();
						UpdateSensorChannelsView();
					}
				}
			}
		}

		/// <summary>
		/// Only logs; a function sequence changes no control in this view.
		/// </summary>
		private void OnGatewayFunctions_FunctionSequenceIsActiveChanged(object sender, FunctionSequenceIsActiveChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, FunctionSequenceIsActiveChangedEventArgs>) OnGatewayFunctions_FunctionSequenceIsActiveChanged, sender, e);

				return;
			}

			String sDebugMsg = "FunctionSequenceIsActiveChanged - IsActive = " + e.IsActive;
			LogDebugMsg(sDebugMsg);
		}

		/// <summary>
		/// A connection error switches the identify toggle off through ResetIdentifySelected, whose
		/// attached handler passes false to the real-sensor view.
		/// </summary>
		private void OnGatewayFunctions_UpdateConnectionState(object sender, UpdateConnectionStateEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, UpdateConnectionStateEventArgs>) OnGatewayFunctions_UpdateConnectionState, sender, e);
				return;
			}

			if (e.Error != null)
			{
				ResetIdentifySelected();
			}
		}

		/// <summary>
		/// A gateway function error switches identification off the same way as a connection error.
		/// </summary>
		private void OnGatewayFunctions_UpdateGatewayFunctionState(object sender, UpdateGatewayFunctionStateEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, UpdateGatewayFunctionStateEventArgs>) OnGatewayFunctions_UpdateGatewayFunctionState, sender, e);

				return;
			}

			if (e.FuncError != null)
			{
				ResetIdentifySelected();
			}
		}

		/// <summary>
		/// Updates one container per instance of a sensor; an empty list updates nothing.
		/// </summary>
		private void UpdateContainersInSensorChannelsView(List<IDaliRealSensorInstance> _liDaliRealSensorInstances)
		{
			foreach (IDaliRealSensorInstance daliRealSensorInstance in _liDaliRealSensorInstances)
			{
				ucSensorChannelsView.UpdateDaliRealSensorInstanceContainerForDaliRealSensorInstance(daliRealSensorInstance);
			}
		}

		private void UpdateContainerInSensorChannelsView(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			ucSensorChannelsView.UpdateDaliRealSensorInstanceContainerForDaliRealSensorInstance(_daliRealSensorInstance);
		}

		private void UpdateSensorInstanceInRealSensorsView(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			ucRealSensorsView.UpdateTreeViewItemOfDaliRealSensorInstance(_daliRealSensorInstance);
		}

		private void UpdateSensorInRealSensorsView(IDaliRealSensor _daliRealSensor)
		{
			ucRealSensorsView.UpdateTreeViewItemOfDaliRealSensor(_daliRealSensor);
		}

		/// <summary>
		/// Rebuilds the real-sensor list and then checks whether identification can still go on.
		/// </summary>
		private void UpdateRealSensorsView()
		{
			ucRealSensorsView.ReloadSensorsView();

			UpdateIdentifySelected();
		}

		/// <summary>
		/// Recomputes the toggle's enabled state and, when the reloaded list has no sensor that can
		/// be identified, switches identification off through
		/// DeactivateIdentifyingOfSelectedDaliRealSensors without waiting for its task.
		/// </summary>
		private void UpdateIdentifySelected()
		{
			this.SetEnabledStateOfIdentifySelectedControls(true);

			// Identifizierung abschalten, wenn keine geeigneten Sensoren zum Identifizieren vorhanden sind
			if (!CanIdentifySelected())
			{
				this.DeactivateIdentifyingOfSelectedDaliRealSensors();
			}
		}

		private void UpdateSensorInSensorChannelsView(IDaliBaseSensor _daliBaseSensor)
		{
			ucSensorChannelsView.UpdateTreeViewItemOfDaliBaseSensor(_daliBaseSensor);
		}

		private void UpdateSensorChannelsView()
		{
			ucSensorChannelsView.ReloadSensorChannelsView();
		}

		private void RegisterEventHandlerOfDaliSensorChannelManager(IDaliSensorChannelManager _sensorChannelManager)
		{
			if (_sensorChannelManager == null)
				return;
		
			UnregisterEventHandlerOfDaliSensorChannelManager(_sensorChannelManager);

			_sensorChannelManager.DaliSensorsChanged += OnDaliSensorChannelManager_DaliSensorsChanged;
			_sensorChannelManager.SensorChannelChanged += OnDaliSensorChannelManager_SensorChannelChanged;
		}

		private void UnregisterEventHandlerOfDaliSensorChannelManager(IDaliSensorChannelManager _sensorChannelManager)
		{
			if (_sensorChannelManager == null)
				return;

			_sensorChannelManager.DaliSensorsChanged -= OnDaliSensorChannelManager_DaliSensorsChanged;
			_sensorChannelManager.SensorChannelChanged -= OnDaliSensorChannelManager_SensorChannelChanged;
		}

		/// <summary>
		/// A left click does not open a ContextMenu in WPF, so the menu is opened from code after
		/// the button is set as its placement target.
		/// </summary>
		private void OnBtnOptions_Click(object sender, RoutedEventArgs e)
		{
			var button = sender as Button;
			
			// Set Placement target for context menu
			button.ContextMenu.PlacementTarget = button;

			ShowOptionsContextMenu();
		}

		/// <summary>
		/// For the context-menu gesture the standard opening is suppressed, so both ways go through
		/// ShowOptionsContextMenu and refresh the item states.
		/// </summary>
		private void OnBtnOptions_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			ShowOptionsContextMenu();

			// Don't open standard context menu
			e.Handled = true;
		}

		/// <summary>
		/// The menu is closed while the item states are refreshed and then opened again, so an
		/// already open menu is shown anew with current states.
		/// </summary>
		private void ShowOptionsContextMenu()
		{
			// Hide menu first
			mnuOptions.IsOpen = false;
			
			InitContextMenuItemsOptions();

			// Show menu again
			mnuOptions.IsOpen = true;
		}

		/// <summary>
		/// Order matters: the real-sensor list and the progress view share one grid cell, so the
		/// list is hidden before the progress view is shown, and controls are disabled before the
		/// search is started.
		/// </summary>
		private void OnBtnSearchSensors_Click(object sender, RoutedEventArgs e)
		{
			HideRealSensorsView();

			SetEnabledStateOfRealSensorsSearchAffectedControls(false);

			ShowRealSensorsSearchProgressView();

			LoadRealSensorsFromGateway();
		}

		/// <summary>
		/// Switching off while identification is running disables all buttons first; the
		/// real-sensor view then receives the new state. Switching on passes straight through.
		/// </summary>
		private void OnTbIdentifySelected_CheckChanged(object sender, RoutedEventArgs e)
		{
			Boolean fIdentifySelected = IsIdentifySelected();

			// Disable controls while deactivating identification of selected DALI real sensors
			if (!fIdentifySelected && IdentifyingOfSelectedDaliRealSensorsIsActive)
			{
				SetEnabledStateOfIdentifySelectedAffectedControls(false);
			}

			SetIdentifySelectedOfRealSensorsView (fIdentifySelected);
		}

		private bool CanIdentifySelected()
		{
			return ucRealSensorsView.CanIdentifySelected;
		}

		/// <summary>
		/// An indeterminate toggle counts as off.
		/// </summary>
		private bool IsIdentifySelected()
		{
			if (tbIdentifySelected.IsChecked == null)
				return false;

			return (Boolean)tbIdentifySelected.IsChecked;
		}

		/// <summary>
		/// Shows a yes/no question whose caption includes the application name and returns the
		/// user's answer.
		/// </summary>
		private Dratalix.CS.KnxEtsAppLibrary.MessageBoxes.MessageBoxResult ShowMessageBoxWarningInvalidProjectDeviceId()
		{
			String sCaption = String.Format(Properties.Resources.sCaptionQuestion, DaliGwDca.GetAppName());

			Dratalix.CS.KnxEtsAppLibrary.MessageBoxes.MessageBoxResult result = Dratalix.CS.KnxEtsAppLibrary.EtsMessageBox.Show(Properties.Resources.sMessageDaliCommissioningWarningInvalidProjectDeviceIdDoProceed, sCaption, String.Empty, Dratalix.CS.KnxEtsAppLibrary.MessageBoxes.MessageBoxButton.YesNo, Dratalix.CS.KnxEtsAppLibrary.MessageBoxes.MessageBoxImage.Question);

			return result;
		}

		private void OnSensorsInfoView_InfoActionCalled(object sender, RoutedEventArgs e)
		{
			// zur DALI-2 Test Seite wechseln
			FireEventNavigateToViewCalled(EnumView.DaliTest, m_eDaliSystem);
		}

		/// <summary>
		/// Only true counts as set; false and null both store false. The flag is written to this
		/// system's settings at once, while a search reads the check box itself through
		/// GetPartialCommissioning.
		/// </summary>
		private void OnCbPartialCommissioning_CheckedChanged(object sender, RoutedEventArgs e, Boolean _fOldValue)
		{
			var checkBox = sender as CheckBox;

			var fPartialCommissioning = checkBox.IsChecked.HasValue && (Boolean) checkBox.IsChecked ? (Boolean) checkBox.IsChecked : false;

			// merken
			SaveFlagPartialCommissioningToDatabase(fPartialCommissioning);
		}

		/// <summary>
		/// Stores the flag first, then passes the change on through SetFlagUseProjectedName using
		/// the inferred old value.
		/// </summary>
		private void OnCbUseProjectedName_CheckedChanged(object sender, RoutedEventArgs e, Boolean _fOldValue)
		{
			var checkBox = sender as CheckBox;

			var fUseProjectedName = checkBox.IsChecked.HasValue && (Boolean) checkBox.IsChecked ? (Boolean) checkBox.IsChecked : false;

			// merken
			SaveFlagUseProjectedNameToDatabase(fUseProjectedName);

			SetFlagUseProjectedName(checkBox, _fOldValue);
		}

		private void OnMenuItemDaliReset_Click(object sender, RoutedEventArgs e)
		{
			DoDaliReset();
		}

		/// <summary>
		/// Closing ends the search state: the flag is cleared before the controls are re-enabled,
		/// because the enable gates read it, and the real-sensor list takes back its grid cell.
		/// </summary>
		private void OnUcRealSensorsSearchProgressView_BtnCloseClick(object sender, RoutedEventArgs e)
		{
			HideRealSensorsSearchProgressView();

			Boolean fFunctionIsActive = false;

			SetEnabledStateOfRealSensorsSearchAffectedControlsAndFireEventFunctionCallIsActiveChanged(fFunctionIsActive);
				
			ShowRealSensorsView();
		}

		private void OnUcRealSensorsSearchProgressView_BtnCancelClick(object sender, RoutedEventArgs e)
		{
			CancelLoadRealSensorsFromGateway();

		}

		/// <summary>
		/// Ctrl+G runs the assign command when it can execute. Only the left Ctrl key is checked,
		/// and the key-up is watched in the tunnelling preview phase, so it reaches this view
		/// before a focused child control.
		/// </summary>
		protected override void OnPreviewKeyUp(KeyEventArgs e)
		{
			base.OnPreviewKeyUp(e);

			if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.Key == Key.G)
			{
				// Check, if assigning is possible
				if (m_actionAssignInstanceToContainer.CanExecute(null))
					m_actionAssignInstanceToContainer.Execute(null);
			}
		}

		/// <summary>
		/// The flag is set before the enable gates run, because those gates read it: with false the
		/// buttons may enable again, with true they stay off. The function-call event with type
		/// DaliSystemDaliCommissioning and id SearchDaliControlDevices is then raised through the gateway functions object of this DALI system.
		/// </summary>
		private void SetEnabledStateOfRealSensorsSearchAffectedControlsAndFireEventFunctionCallIsActiveChanged(Boolean _fFunctionIsActive)
		{
			FunctionIsActiveSearchDaliSensors = _fFunctionIsActive;

			SetEnabledStateOfRealSensorsSearchAffectedControls(!_fFunctionIsActive);

			FireEventFunctionCallIsActiveChanged((int)EnumGatewayFunctionType.DaliSystemDaliCommissioning, (int)EnumDaliSystemFunctionIdDaliCommissioning.SearchDaliControlDevices, _fFunctionIsActive);
		}

		private void ShowBtnSearchDevices()
		{
			SetVisibilityOfBtnSearchDevices(Visibility.Visible);
		}

		private void HideBtnSearchDevices()
		{
			SetVisibilityOfBtnSearchDevices(Visibility.Collapsed);
		}

		private void SetVisibilityOfBtnSearchDevices(Visibility _visibility)
		{
			btnSearchSensors.Visibility = _visibility;
		}

		private void OnAssignmentManager_SensorAssignmentChanged(object sender, SensorAssignmentChangedEventArgs e)
		{
		}

		/// <summary>
		/// Runs when the assignment manager reports that loading finished. Both lists are refreshed
		/// first in any case; an error then replaces the channel list with the error info and
		/// disables everything, otherwise the panel is switched by whether sensors are enabled for
		/// this system.
		/// </summary>
		private void OnAssignmentManager_LoadDaliSensorsComplete(object sender, LoadDaliSensorsFromEtsProjectCompleteEventArgs e)
		{
			LogDebugMsg("DALI-2 sensor channels and real sensors loaded from database");
			
			UpdateSensorsViews();

			if (e.Error != null)
			{
				HandleErrorLoadingDaliSensorsFromEtsProject(e.Error);
			}
			else
			{
				EnableDaliSystemViewDependendOnEnabledDaliSensors();

				UpdateContextMenuOptionsCheckBoxes();
			}
		}

		/// <summary>
		/// A finished gateway search arrives as a BackgroundWorker completion. The progress view is
		/// put into its final state before the outcome is examined: counters shown, cancel
		/// disabled, progress image frozen and the don't-close notice hidden. The close button is
		/// enabled only at the very end, after the global states were updated, and the search stays
		/// marked active until the user presses it.
		/// </summary>
		private void OnAssignmentManager_LoadDaliSensorsFromGatewayComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			ShowNumberOfSensorsControlsInRealSensorsSearchProgressView();

			DisableBtnCancelInRealSensorsSearchProgressView();

			FreezeImageProgressInRealSensorsSearchProgressView();

			HideInfoBlockDontCloseInRealSensorsSearchProgressView();

			String sClassName = this.GetType().Name;

			// Error is checked before Cancelled and Result is read only in the last branch,
			// because RunWorkerCompletedEventArgs.Result throws when an error occurred or the run
			// was cancelled. On error the counters are hidden, and each known exception type
			// chooses the red warning image and its own hint text.
			if (e.Error != null)
			{
				LogDebugMsg("{0}: Searching DALI sensors failed", sClassName);
				LogDebugMsg("{0}: {1}", sClassName, e.Error.Message);
				
				HideNumberOfSensorsControlsInRealSensorsSearchProgressView();

				if (e.Error is InvalidIndividualAddressException)
				{
					// label no visible if no sensor found
					SetImageProgressToWarningRedInRealSensorsSearchProgressView();

					// error message no 1 ... search failed because only invalid individual addresses found

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorIndividualAddress;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
				else if (e.Error is NoConnectionAvailableException)
				{
					// label no visible if no sensor found
					SetImageProgressToWarningRedInRealSensorsSearchProgressView();

					// error message no 4 ... no connection available

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorNoConnectionAvailable;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
				else if (e.Error is NoResponseReceivedException)
				{
					// label no visible if no sensor found
					SetImageProgressToWarningRedInRealSensorsSearchProgressView();

					// error message no 5 ... no response received

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorNoResponseReceived;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
				else if (e.Error is InvalidHardwareTypeException)
				{
					// label no visible if no sensor found
					SetImageProgressToWarningRedInRealSensorsSearchProgressView();

					// error message no 7 ... device found is no dali gateway

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorInvalidHardwareType;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
				else if (e.Error is InvalidProjectDeviceIdException)
				{
					// label no visible if no sensor found
					SetImageProgressToWarningRedInRealSensorsSearchProgressView();
					// error message no 6 ... device not found

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorInvalidProjectDeviceId;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
				else if (e.Error is GatewayFunctionException)
				{
					GatewayFunctionException exGateway = (GatewayFunctionException)e.Error;

					if (exGateway.InnerException != null)
					{
						Exception ex = exGateway.InnerException;
						
						if (exGateway.InnerException is InvalidGatewayFunctionCallException)
						{
							// label no visible if no sensor found
							SetImageProgressToWarningRedInRealSensorsSearchProgressView();

							EnumDaliSystemFunctionState eState = GatewayFunctionsDaliSystem.GetFunctionState((InvalidGatewayFunctionCallException)ex);

							// error message no. 2 and no. 3
							switch (eState)
							{
								case EnumDaliSystemFunctionState.StandbyPowerOff:
								{
									// error message no 3 ... DALI standby power supply OFF

									String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorInvalidGatewayFunctionCallStandbyPowerOff;
									SetHintTextInRealSensorsSearchProgressView(sHintText);
									break;
								}

								// Any state other than StandbyPowerOff and OK selects the generic
								// invalid-call hint. For OK no hint is set, so the text set when
								// the search started stays beside the red image.
								default:
								{
									if (eState != EnumDaliSystemFunctionState.OK)
									{
										// error message no 2 ... DALI power overload or DALI power on without ballasts
										String sHintText = Properties.Resources.sHintSearchSensorsFinishedErrorInvalidGatewayFunctionCallError;
										SetHintTextInRealSensorsSearchProgressView(sHintText);
									}

									break;
								}
							}
						}
						else
						{
							// label no visible if no sensor found
							SetImageProgressToErrorInRealSensorsSearchProgressView();

							// error message no 8 ... unknown
							String sHintText = Properties.Resources.sHintSearchSensorsFinishedError;
							SetHintTextInRealSensorsSearchProgressView(sHintText);
						}
					}
					else
					{
						// label no visible if no sensor found
						SetImageProgressToErrorInRealSensorsSearchProgressView();

						// error message no 8 ... unknown
						String sHintText = Properties.Resources.sHintSearchSensorsFinishedError;
						SetHintTextInRealSensorsSearchProgressView(sHintText);
					}
				}
				else
				{
					// label no visible if no sensor found
					SetImageProgressToErrorInRealSensorsSearchProgressView();

					// error message no 8 ... unknown

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedError;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
			}
			else if (e.Cancelled)
			{
				LogDebugMsg("{0}: Searching DALI sensors canceled", sClassName);

				// label no visible if no sensor found
				SetImageProgressToWarningYellowInRealSensorsSearchProgressView();

				// search canceled

				String sHintText = Properties.Resources.sHintSearchSensorsCanceled;
				SetHintTextInRealSensorsSearchProgressView(sHintText);
			}
			else
			{
				LogDebugMsg("{0}: Searching DALI sensors successful", sClassName);
				
				// Reached only on success, so reading Result is allowed here. Zero new sensors
				// shows a yellow warning instead of the ready image; both lists are reloaded only
				// in this branch.
				LoadDaliRealSensorsFromGatewayWorkerResult loadResult = e.Result as LoadDaliRealSensorsFromGatewayWorkerResult;

				// succeeded

				if (loadResult.NewDaliRealSensors.Count > 0)
				{
					// label OK visible

					SetImageProgressToReadyInRealSensorsSearchProgressView();

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedOk;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}
				else
				{
					// label asterisk visible if no sensor found
					SetImageProgressToWarningYellowInRealSensorsSearchProgressView();

					String sHintText = Properties.Resources.sHintSearchSensorsFinishedWarning;
					SetHintTextInRealSensorsSearchProgressView(sHintText);
				}

				UpdateRealSensorsView();
				UpdateSensorChannelsView();
			}

			// Publishes the outcome as connection or gateway function state; with no error this
			// reports a connection that is not pending and has no error.
			UpdateGlobalStates(false, e.Error);

			EnableBtnCloseInRealSensorsSearchProgressView();
		}

		/// <summary>
		/// Progress carries a percentage, logged only when not negative, and optional user state
		/// with counts. The first label gets all minus new: 12 sensors in total with 3 new shows 9
		/// and 3. A negative count leaves the matching label null; a negative new count nulls both.
		/// </summary>
		private void OnAssignmentManager_LoadDaliSensorsFromGatewayProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage >= 0)
			{
				LogDebugMsg("{0}% der realen DALI-2 Sensoren geladen", e.ProgressPercentage);
			}

			if (e.UserState != null)
			{
				LoadDaliSensorsFromGatewayProgressEventArgs progress = e.UserState as LoadDaliSensorsFromGatewayProgressEventArgs;

				String sAllSensors = null;

				if (progress.NumberOfAllSensors >= 0 &&
					progress.NumberOfNewSensors >= 0)
				{
					sAllSensors = Convert.ToString(progress.NumberOfAllSensors - progress.NumberOfNewSensors);
				}

				String sNewSensors = null;

				if (progress.NumberOfNewSensors >= 0)
				{
					sNewSensors = Convert.ToString(progress.NumberOfNewSensors);
				}

				ucRealSensorsSearchProgressView.UpdateProgressLabels(progress.State, sAllSensors, sNewSensors);
			}
		}

		/// <summary>
		/// Not re-invoked on the dispatcher; it only sets HasFoundDaliRealSensors from whether the
		/// real-sensor manager holds any base sensor.
		/// </summary>
		private void OnDaliRealSensorManager_DaliSensorsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			HasFoundDaliRealSensors = ((IDaliSensorManager)m_daliRealSensorManager).HasDaliBaseSensor();
		}

		private void OnDaliSensorChannelManager_DaliSensorsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		private void OnDaliSensorChannelManager_SensorChannelChanged(object sender, SensorChannelChangedEventArgs e)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke((Action<object, SensorChannelChangedEventArgs>) OnDaliSensorChannelManager_SensorChannelChanged, sender, e);
				return;
			}

			IDaliSensorChannel sensorChannel = e.SensorChannel;

			// Only Name or AssignmentState changes of a channel refresh its node in the channel
			// list.
			if (e.EventArgs.PropertyName == "Name" ||
				e.EventArgs.PropertyName == "AssignmentState")
			{
				UpdateSensorInSensorChannelsView(sensorChannel);
			}
		}

		/// <summary>
		/// Channels are loaded before real sensors; both calls only start the loads on the managers
		/// and refresh no list here.
		/// </summary>
		private void LoadDaliSensorsFromProject()
		{
			LoadSensorChannelsFromProject();
			
			LoadRealSensorsFromProject();
		}

		private void LoadSensorChannelsFromProject()
		{
			m_daliSensorChannelManager.DoLoadDaliSensorChannelsFromEtsProject();
		}
		
		private void LoadRealSensorsFromProject()
		{
			m_daliRealSensorManager.DoLoadRealDaliSensorsFromEtsProject();
		}

		/// <summary>
		/// async void: waits until identification is switched off before the bus is searched, then
		/// resets the global states, starts the search with the current partial commissioning check
		/// box, and only then marks the function active and runs the enable gates.
		/// </summary>
		private async void LoadRealSensorsFromGateway()
		{
			await DeactivateIdentifyingOfSelectedDaliRealSensors();

			ResetGlobalStates();

			// search real sensors
			this.m_daliSensorAssignmentManager.DoLoadDaliSensorsFromGateway(GetPartialCommissioning());

			Boolean fFunctionIsActive = true;

			SetEnabledStateOfRealSensorsSearchAffectedControlsAndFireEventFunctionCallIsActiveChanged(fFunctionIsActive);
		}

		private Boolean GetPartialCommissioning()
		{
			return cbPartialCommissioning.IsChecked ?? false;
		}
        
		private bool GetIdentifySelected()
		{
			return IsIdentifySelected();
		}

		/// <summary>
		/// Detaches the toggle's handlers while setting it, so the change does not run
		/// OnTbIdentifySelected_CheckChanged; callers pass the new state to the real-sensor view
		/// themselves.
		/// </summary>
		private void InitIdentifySelected(bool _fIdentifySelected)
		{
			UnregisterEventHandlerOfTbIdentifySelected();

			SetIdentifySelected(_fIdentifySelected);

			RegisterEventHandlerOfTbIdentifySelected();
		}

		private void SetIdentifySelected(bool _fIdentifySelected)
		{
			tbIdentifySelected.IsChecked = _fIdentifySelected;
		}

		private void SetIdentifySelectedOfRealSensorsView(bool _fIdentifySelected)
		{
			ucRealSensorsView.IdentifySelected = _fIdentifySelected;
		}
		
		private Task StartIdentifyingOfAllDaliRealSensorsIfIsActive()
		{
			return ucRealSensorsView.StartIdentifyingOfAllDaliRealSensorsIfIsActive();
		}

		/// <summary>
		/// Buttons are disabled only if identification was running; the toggle is cleared without
		/// running its handler, and the returned task completes when the real-sensor view has
		/// switched identification off. The search and the reset await it before they start.
		/// </summary>
		public Task DeactivateIdentifyingOfSelectedDaliRealSensors()
		{
			if (IdentifyingOfSelectedDaliRealSensorsIsActive)
			{
				SetEnabledStateOfIdentifySelectedAffectedControls(false);
			}

			InitIdentifySelected(false);

			return ucRealSensorsView.SetIdentifySelectedAsync(false);
		}
		
		/// <summary>
		/// Asks the assignment manager to cancel; the outcome still arrives through the completion
		/// handler.
		/// </summary>
		private void CancelLoadRealSensorsFromGateway()
		{
			m_daliSensorAssignmentManager.DoCancelLoadDaliSensorsFromGateway();
		}

		private void SetEnabledStateOfIdentifySelectedAffectedControls(bool _fEnabled)
		{
			SetEnabledStateOfAllButtons(_fEnabled);
		}

		/// <summary>
		/// Besides the buttons, the channel list is enabled or disabled as a whole.
		/// </summary>
		private void SetEnabledStateOfRealSensorsSearchAffectedControls(bool _fEnabled)
		{
			SetEnabledStateOfAllButtons(_fEnabled);

			ucSensorChannelsView.IsEnabled = _fEnabled;
		}

		private void SetEnabledStateOfRealDevicesCommissioningAffectedControls(bool _fEnabled)
		{
			SetEnabledStateOfAllButtons(_fEnabled);

			ucSensorChannelsView.IsEnabled = _fEnabled;
		}

		/// <summary>
		/// Every button goes through a gate. Example: during a search
		/// SetEnabledStateOfAllButtons(true) still leaves options, assign, unassign and search
		/// disabled because IsDaliGatewayFunctionInProgress is true, and the identify toggle also
		/// needs CanIdentifySelected.
		/// </summary>
		private void SetEnabledStateOfAllButtons(Boolean _fEnabled)
		{
			this.SetEnabledStateOfBtnOptions(_fEnabled);
			this.SetEnabledStateOfBtnAssignDeAssign(_fEnabled);
			this.SetEnabledStateOfBtnSearchSensors(_fEnabled);
			this.SetEnabledStateOfIdentifySelectedControls(_fEnabled);
		}

		private void SetEnabledStateOfBtnAssignDeAssign(Boolean _fEnabled)
		{
			Boolean fIsEnabled = (!IsDaliGatewayFunctionInProgress) && _fEnabled;
			this.SetIsEnableBtnAssignDeAssign(fIsEnabled);
		}
        
		/// <summary>
		/// The toggle needs three conditions at once: the real-sensor view can identify, no gateway
		/// search is running, and the caller asks for enabled.
		/// </summary>
		private void SetEnabledStateOfIdentifySelectedControls(Boolean _fEnabled)
		{
			Boolean fIsEnabled = (CanIdentifySelected() && (!IsDaliGatewayFunctionInProgress)) && _fEnabled;
			this.SetIsEnabledIdentifySelectedControls(fIsEnabled);
		}
        
		private void SetEnabledStateOfBtnOptions(Boolean _fEnabled)
		{
			Boolean fIsEnabled = (!IsDaliGatewayFunctionInProgress) && _fEnabled;
			this.SetIsEnabledBtnOptions(fIsEnabled);
		}

		private void SetEnabledStateOfBtnSearchSensors(Boolean _fEnabled)
		{
			Boolean fIsEnabled = (!IsDaliGatewayFunctionInProgress) && _fEnabled;
			this.SetIsEnabledBtnSearchSensors(fIsEnabled);
		}
        
		private void SetIsEnabledIdentifySelectedControls(Boolean _fIsEnabled)
		{
			tbIdentifySelected.IsEnabled = _fIsEnabled;
		}

		private void SetIsEnabledBtnOptions(Boolean _fIsEnabled)
		{
			btnOptions.IsEnabled = _fIsEnabled;
		}

		private void SetIsEnableBtnAssignDeAssign(Boolean _fIsEnabled)
		{
			btnAssign.IsEnabled = _fIsEnabled;
			btnDeAssign.IsEnabled = _fIsEnabled;
		}

		private void SetIsEnabledBtnSearchSensors(Boolean _fIsEnabled)
		{
			btnSearchSensors.IsEnabled = _fIsEnabled;
		}

		private void HideSensorsInfoView()
		{
			ShowSensorsInfoView(false);
		}

		/// <summary>
		/// Called with no argument it takes this overload with null and shows the disabled-sensors
		/// info; with an exception it shows the error info. HideSensorsInfoView passes false, which
		/// binds to the Boolean overload.
		/// </summary>
		private void ShowSensorsInfoView(Exception _ex = null)
		{
			if (_ex != null)
			{
				PrepareSensorsInfoViewForError();
			}
			else
			{
				PrepareSensorsInfoViewForInfoDisabledDaliSensors();
			}

			ShowSensorsInfoView(true);
		}

		private void ShowSensorsInfoView(Boolean _fShow)
		{
			if (_fShow)
				ucSensorsInfoView.Show();
			else
				ucSensorsInfoView.Hide();
		}

		private void HideRealSensorsView()
		{
			ShowRealSensorsView(false);
		}

		private void ShowRealSensorsView()
		{
			ShowRealSensorsView(true);
		}

		private void ShowRealSensorsView(Boolean _fShow)
		{
			if (_fShow)
				ucRealSensorsView.Show();
			else
				ucRealSensorsView.Hide();
		}

		private void HideRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.Hide();
		}

		/// <summary>
		/// Resets the progress view for a new search: close disabled so it cannot be dismissed
		/// meanwhile, cancel enabled, progress image rotating, counters cleared, search hint and
		/// don't-close notice set, then shown.
		/// </summary>
		private void ShowRealSensorsSearchProgressView()
		{
			DisableBtnCloseInRealSensorsSearchProgressView();

			ShowNumberOfSensorsControlsInRealSensorsSearchProgressView();
			
			EnableBtnCancelInRealSensorsSearchProgressView();

			// set images
			SetImageProgressToProgressInRealSensorsSearchProgressView();
			RotateImageProgressInRealSensorsSearchProgressView();
			
			ClearProgressLabelsInRealSensorsSearchProgressView();

			// set hint text
			String sHintText = Properties.Resources.sHintSearchSensorsProgressSearchDaliSensors;
			SetHintTextInRealSensorsSearchProgressView(sHintText);

			// set info block
			ShowInfoBlockDontCloseInRealSensorsSearchProgressView();

			ucRealSensorsSearchProgressView.Show();
		}

		private void HideSensorChannelsView()
		{
			ShowSensorChannelsView(false);
		}

		private void ShowSensorChannelsView()
		{
			ShowSensorChannelsView(true);
		}

		private void ShowSensorChannelsView(Boolean _fShow)
		{
			if (_fShow)
				ucSensorChannelsView.Show();
			else
				ucSensorChannelsView.Hide();
		}
		
		private void EnableBtnCloseInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.EnableBtnClose();
		}

		private void DisableBtnCloseInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.DisableBtnClose();
		}

		private void EnableBtnCancelInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.EnableBtnCancel();
		}

		private void DisableBtnCancelInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.DisableBtnCancel();
		}

		private void RotateImageProgressInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.RotateImageProgress();
		}

		private void FreezeImageProgressInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.FreezeImageProgress();
		}

		private void SetImageProgressToErrorInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.SetImageProgressToError();
		}

		private void SetImageProgressToProgressInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.SetImageProgressToProgress();
		}

		private void SetImageProgressToReadyInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.SetImageProgressToReady();
		}

		private void SetImageProgressToWarningRedInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.SetImageProgressToWarningRed();
		}

		private void SetImageProgressToWarningYellowInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.SetImageProgressToWarningYellow();
		}

		private void ClearProgressLabelsInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.ClearProgressLabels();
		}
		
		private void HideNumberOfSensorsControlsInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.HideNumberOfSensorsControls();
		}

		private void ShowNumberOfSensorsControlsInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.ShowNumberOfSensorsControls();
		}

		private void HideInfoBlockDontCloseInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.HideInfoBlockDontClose();
		}

		private void ShowInfoBlockDontCloseInRealSensorsSearchProgressView()
		{
			ucRealSensorsSearchProgressView.ShowInfoBlockDontClose();
		}

		private void SetHintTextInRealSensorsSearchProgressView(string _sHintText)
		{
			ucRealSensorsSearchProgressView.SetHintText(_sHintText);
		}

		/// <summary>
		/// async void like the search: identification is stopped and awaited before the reset
		/// command runs; afterwards the command's CommandExecuted handler and the gateway
		/// function-call handler both reload the lists.
		/// </summary>
		private async void DoDaliReset()
		{
			await DeactivateIdentifyingOfSelectedDaliRealSensors();

			CommandCallResetDaliSensors.Execute(null);
		}

		/// <summary>
		/// Sends null to both global states before a new search, so earlier connection or function
		/// errors are cleared.
		/// </summary>
		private void ResetGlobalStates()
		{
			// set status to undefined
			UpdateGlobalConnectionState(false, null);
			UpdateGlobalGatewayFunctionState(null);
		}
		
		/// <summary>
		/// Routes an error to the state it belongs to: a bare invalid-call exception is wrapped in
		/// a GatewayFunctionException, an existing GatewayFunctionException is passed on, and
		/// anything else, including null, becomes the connection state with the given pending flag.
		/// </summary>
		private void UpdateGlobalStates(Boolean _fIsPending, Exception _exError)
		{
			if (_exError is InvalidGatewayFunctionCallException)
			{
				var exFuncError = new GatewayFunctionException(_exError);
	
				UpdateGlobalGatewayFunctionState(exFuncError);
			}
			else if (_exError is GatewayFunctionException)
			{
				GatewayFunctionException exFuncError = (GatewayFunctionException)_exError;

				UpdateGlobalGatewayFunctionState(exFuncError);
			}
			else
			{
				UpdateGlobalConnectionState(_fIsPending, _exError);
			}
		}

		/// <summary>
		/// Any error switches the identify toggle off before the state is published on the gateway
		/// functions of this system.
		/// </summary>
		private void UpdateGlobalConnectionState(Boolean _fIsPending, Exception _exError)
		{
			// disable identify selected control
			if (_exError != null)
			{
				ResetIdentifySelected();
			}

			this.FireEventUpdateConnectionState(_fIsPending, _exError);
		}
		
		private void UpdateGlobalGatewayFunctionState(GatewayFunctionException _exFuncError)
		{
			// disable identify selected control
			if (_exFuncError != null)
			{
				ResetIdentifySelected();
			}

			this.FireEventUpdateGatewayFunctionState(_exFuncError);
		}

		public void Reload()
		{
			LoadDaliSensorsFromProject();
		}

		/// <summary>
		/// Unlike InitIdentifySelected, the handlers stay attached, so unchecking also passes false
		/// to the real-sensor view; nothing happens when the toggle is already off.
		/// </summary>
		private void ResetIdentifySelected()
		{
			if (IsIdentifySelected())
			{
				tbIdentifySelected.IsChecked = false;
			}
		}
        
		/// <summary>
		/// Wraps the target view and optional DALI system into event args; without subscribers
		/// nothing is raised.
		/// </summary>
		private void FireEventNavigateToViewCalled(EnumView _eView, EnumDaliSystem? _neDaliSystem = null)
		{
			NavigateToViewCalledEventArgs eventArgs = new NavigateToViewCalledEventArgs(_eView, _neDaliSystem);
			this.FireEventNavigateToViewCalled(eventArgs);
		}

		private void FireEventNavigateToViewCalled(NavigateToViewCalledEventArgs _eventArgs)
		{
			// check event created
			if (NavigateToViewCalled == null)
				return;

			NavigateToViewCalled.Invoke(this, _eventArgs);
		}

		/// <summary>
		/// Function events are fired on the gateway functions object of this view's DALI system,
		/// looked up on each call.
		/// </summary>
		private void FireEventFunctionCallIsActiveChanged(Int32 _nFunctionType, Int32 _nFunctionId, bool _fIsActive)
		{
			var gatewayFunctionsDaliSystem = m_gatewayFunctions.GetDaliSystem(m_eDaliSystem);
			gatewayFunctionsDaliSystem.FireEventFunctionCallIsActiveChanged(_nFunctionType, _nFunctionId, _fIsActive);
		}

		private void FireEventFunctionSequenceIsActiveChanged(Int32 _nFunctionType, Int32 _nFunctionId, bool _fIsActive)
		{
			var gatewayFunctionsDaliSystem = m_gatewayFunctions.GetDaliSystem(m_eDaliSystem);
			gatewayFunctionsDaliSystem.FireEventFunctionSequenceIsActiveChanged(_nFunctionType, _nFunctionId, _fIsActive);
		}
		
		private void FireEventUpdateConnectionState(Boolean _fIsPending, Exception _exError)
		{
			var gatewayFunctionsDaliSystem = m_gatewayFunctions.GetDaliSystem(m_eDaliSystem);
			((IGatewayFunctionsBase)gatewayFunctionsDaliSystem).FireEventUpdateConnectionState(_fIsPending, _exError);
		}
		
		private void FireEventUpdateGatewayFunctionState(GatewayFunctionException _exFuncError)
		{
			var gatewayFunctionsDaliSystem = m_gatewayFunctions.GetDaliSystem(m_eDaliSystem);
			((IGatewayFunctionsBase)gatewayFunctionsDaliSystem).FireEventUpdateGatewayFunctionState(_exFuncError);
		}
        
		/// <summary>
		/// The args carry this view's DALI system, so listeners can tell which system's flag
		/// changed.
		/// </summary>
		private void FireEventUseProjectedNameChanged(bool _fUseProjectedName)
		{
			UseProjectedNameChangedEventArgs eventArgs = new UseProjectedNameChangedEventArgs(m_eDaliSystem, _fUseProjectedName);
			this.FireEventUseProjectedNameChanged(eventArgs);
		}

		private void FireEventUseProjectedNameChanged(UseProjectedNameChangedEventArgs _eventArgs)
		{
			// check event created
			if (UseProjectedNameChanged == null)
				return;

			UseProjectedNameChanged.Invoke(this, _eventArgs);
		}

		/// <summary>
		/// Throws if called before Init set the database manager. The flag lives under the sensor
		/// settings of this DALI system, so each system keeps its own value.
		/// </summary>
		private Boolean ReadFlagPartialCommissioningFromDatabase()
		{
			if (m_databaseManager == null)
			{
				throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_databaseManager)));
			}

			var flag = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).Settings.Sensors.FlagPartialCommissioning;
			return flag;
		}

		private Boolean ReadFlagUseProjectedNameFromDatabase()
		{
			if (m_databaseManager == null)
			{
				throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_databaseManager)));
			}

			var flag = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).Settings.Sensors.FlagUseProjectedName;
			return flag;
		}

		/// <summary>
		/// Same precondition as the readers; writes straight into this system's sensor settings.
		/// </summary>
		private void SaveFlagPartialCommissioningToDatabase(Boolean _fValue)
		{
			if (m_databaseManager == null)
			{
				throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_databaseManager)));
			}

			m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).Settings.Sensors.FlagPartialCommissioning = _fValue;
		}

		private void SaveFlagUseProjectedNameToDatabase(Boolean _fValue)
		{
			if (m_databaseManager == null)
			{
				throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_databaseManager)));
			}

			m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).Settings.Sensors.FlagUseProjectedName = _fValue;
		}

		/// <summary> trigger the event for changed properties </summary>
		protected void RaisePropertyChanged(string _sPropertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_sPropertyName));
		}

		#region Debug message

		/// <summary>
		/// Builds the log prefix from the enum's integer value, e.g. a value of 2 gives "DALI
		/// system 2&gt; ".
		/// </summary>
		private String GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
		{
			return String.Format("DALI system {0}> ", (int)_eDaliSystem);
		}

		private String GetFormatStringWithDaliSystemPrefix(String _sFormat)
		{
			return GetDaliSystemPrefix(DaliSystem) + _sFormat;
		}

		private void FireDebugMessageEvent(DebugMessageEventArgs e)
		{
			DebugMessageEvent?.Invoke(this, e);
		}

		/// <summary>
		/// The prefix is put in front of the format string, so placeholders such as {0} keep their
		/// indices and the arguments reach the logger and ShowDebugMsg unchanged.
		/// </summary>
		protected void LogDebugMsg(String _sFormat, params object[] _obj)
		{
			String sFormat = GetFormatStringWithDaliSystemPrefix(_sFormat);

			m_log.Debug(sFormat, _obj);

			ShowDebugMsg(sFormat, _obj);
		}

		/// <summary>
		/// Debug messages from the child views go only to ShowDebugMsg, with their own format and
		/// arguments, without the prefix and without the logger.
		/// </summary>
		private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
		{
			ShowDebugMsg(e.Format, e.Obj);
		}

		public void ShowDebugMsg(string _sFormat, params object[] _obj)
		{
			// ignore
		}

		private void ShowDebugMsgNewLine()
		{
			this.ShowDebugMsg(String.Empty);
		}

		#endregion

		#endregion
	}
}
