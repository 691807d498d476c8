using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Interaction logic for DaliGwDcaUI.xaml
    /// </summary>
    public partial class DaliGwDcaUI : UserControl, IHasBackgroundWorker, IDisposable
    {
        #region Constants

        private const string sUSERDATA_DL_APP_SUBFOLDER = "DaliGwDca";

        #endregion

        #region Fields

        private bool m_fDisposed;

        private readonly string sINITIAL_DIRECTORY = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DaliGwDca");

        private ILogger m_log;
        private IProject m_project;

        private IEtsInfo m_etsInfo;

        private IDatabaseManager m_databaseManager;
        private IExportImportManager m_exportImportManager;
        private IDocumentManager m_documentManager;
        private IDeviceCommunication m_deviceCommunication;

        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager1;
        private IDaliRealDeviceManager m_daliRealDeviceManager1;
        private IDaliAssignmentManager m_daliAssignmentManager1;
        private IDaliSensorChannelManager m_daliSensorChannelManager1;
        private IDaliRealSensorManager m_daliRealSensorManager1;
        private IDaliSensorAssignmentManager m_daliSensorAssignmentManager1;
        private IDaliSceneManager m_daliSceneManager1;

        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager2;
        private IDaliRealDeviceManager m_daliRealDeviceManager2;
        private IDaliAssignmentManager m_daliAssignmentManager2;
        private IDaliSensorChannelManager m_daliSensorChannelManager2;
        private IDaliRealSensorManager m_daliRealSensorManager2;
        private IDaliSensorAssignmentManager m_daliSensorAssignmentManager2;
        private IDaliSceneManager m_daliSceneManager2;

        private byte m_bProductVersion;

        private bool m_fIsDeviceModified;

        private static GridLength glDEFAULT_ROW_HEIGHT_SPLITTER = new GridLength(3.0);
        private static GridLength glDEFAULT_ROW_HEIGHT_DEBUG_CONTROL = new GridLength(120.0);
        private GridLength m_glLastRowHeightDebugControl = glDEFAULT_ROW_HEIGHT_DEBUG_CONTROL;

        #endregion


        #region Properties

        public bool IsDeviceModified
        {
            get { return m_fIsDeviceModified; }
        }

        public bool IsDataLoaded
        {
            get { return this.GetIsDataLoaded(); }
        }

        public bool IsDataReloading
        {
            get { return this.GetIsDataReloading(); }
        }

        public bool IsWorkerBusy
        {
            get { return this.GetIsWorkerBusy(); }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Hosts the tab views for one lighting bus and optionally a second one. Only the first
        /// bus's device, assignment and scene managers are required here. Sensor managers and the
        /// second bus are attached later through the public Init methods. Until then their fields
        /// stay null, and every check that depends on them tests for null.
        /// </summary>
        public DaliGwDcaUI(ILogger _log,
                            IEtsInfo _etsInfo,
                            IProject _project,
                            IDatabaseManager _databaseManager,
                            IExportImportManager _exportImportManager,
                            IDocumentManager _documentManager,
                            IDeviceCommunication _deviceCommunication,
                            IDaliVirtualDeviceManager _daliVirtualDeviceManager,
                            IDaliRealDeviceManager _daliRealDeviceManager,
                            IDaliAssignmentManager _assignmentManager,
                            IDaliSceneManager _daliSceneManager
                )
        {
            // check parameters
            if (null == _log)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));

            if (null == _etsInfo)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));

            if (null == _project)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));

            if (null == _databaseManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));

            if (null == _exportImportManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_exportImportManager"));

            if (null == _documentManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_documentManager"));

            if (null == _deviceCommunication)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));

            if (null == _daliVirtualDeviceManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));

            if (null == _daliRealDeviceManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));

            if (null == _assignmentManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_assignmentManager"));

            if (null == _daliSceneManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSceneManager"));

            // init members
            m_fDisposed = false;

            m_log = _log;
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);
            m_log.Info("App loaded");

            this.InitializeComponent();

            m_etsInfo = _etsInfo;
            m_project = _project;

            m_databaseManager = _databaseManager;
            m_exportImportManager = _exportImportManager;
            m_documentManager = _documentManager;
            m_deviceCommunication = _deviceCommunication;

            m_daliVirtualDeviceManager1 = _daliVirtualDeviceManager;
            m_daliRealDeviceManager1 = _daliRealDeviceManager;
            m_daliAssignmentManager1 = _assignmentManager;
            m_daliSensorChannelManager1 = null;
            m_daliRealSensorManager1 = null;
            m_daliSensorAssignmentManager1 = null;
            m_daliSceneManager1 = _daliSceneManager;

            m_daliVirtualDeviceManager2 = null;
            m_daliRealDeviceManager2 = null;
            m_daliAssignmentManager2 = null;
            m_daliSensorChannelManager2 = null;
            m_daliRealSensorManager2 = null;
            m_daliSensorAssignmentManager2 = null;
            m_daliSceneManager2 = null;

            // The product version is read once and stays fixed for the life of the control. Every
            // version-gated branch below (>= 2 means sensors are supported) relies on this cached
            // value. A change of version in the database is therefore not seen until a new control
            // is built.
            m_bProductVersion = m_databaseManager.GetProductVersion();

            m_fIsDeviceModified = false;

            // register event handler methods for events
            this.RegisterEventHandler();

            // The debug row heights are collapsed before any view is initialised. This way the
            // tabs lay out without the debug panel from the start.
            this.ShowDebugControls(false);

            LogInfoMsg("App start initialization");

            // init controls
            this.InitControls();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion


        #region Dispose pattern

        /// <summary>
        /// Releases all resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="_fDisposing"><c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool _fDisposing)
        {
            // Guards against running the teardown twice. A second call would detach handlers again
            // and dispose child views that were already disposed.
            if (m_fDisposed)
                return;

            if (_fDisposing)
            {
                this.UnregisterEventHandler();

                // The second bus's handlers are only detached when it exists. Its managers are
                // null otherwise, and the unregister helpers for those managers dereference the
                // argument without a null check.
                if (HasSecondDaliSystem())
                {
                    this.UnregisterEventHandlerSecondDaliSystem();
                }

                this.UnregisterEventHandlerOfConfigDocumentationTab();
                this.UnregisterEventHandlerOfConfigExportImportTab();
                this.UnregisterEventHandlerOfDaliCommissioningTab();
                this.UnregisterEventHandlerOfDaliTestTab();
                this.UnregisterEventHandlerOfWelcomeTab();

                this.ticDaliCommissioning.Dispose();
                this.ticDaliTest.Dispose();
                this.ticWelcome.Dispose();

                // The sensor teardown mirrors the version gate in InitControls. Sensor managers
                // are only expected to be set on version 2 or later, and the sensor unregister
                // helpers do not accept null.
                if (m_bProductVersion >= 2)
                {
                    this.UnregisterEventHandlerSensors();

                    if (HasSecondDaliSystem())
                    {
                        this.UnregisterEventHandlerSecondDaliSystemSensors();
                    }

                    this.ticDaliCommissioningSensors.Dispose();
                }
            }

            m_fDisposed = true;
        }

        #endregion

        /// <summary>
        /// Hides the controls that exist only from product version 2 on. At present that is just
        /// the sensor commissioning tab.
        /// </summary>
        private void HideControlsV2()
        {
            this.HideTabItemDaliCommissioningSensors();
        }

        private void HideTabItemDaliCommissioningSensors()
        {
            this.TabItemDaliCommissioningSensorsView.Visibility = Visibility.Collapsed;
        }

        #region Methods (init controls)

        /// <summary>
        /// The welcome and first-bus tabs are initialised first, and the help tab last. The sensor
        /// tab is not initialised here; InitDaliSensorsOfFirstDaliSystem does that once the sensor
        /// managers are supplied. Devices older than version 2 have the sensor tab collapsed
        /// instead.
        /// </summary>
        private void InitControls()
        {
            this.InitControlsWelcomeTab();
            this.InitControlsFirstDaliSystem();
            this.InitControlsExportImportTab();
            this.InitControlsDocumentationTab();
            this.InitControlsHelpTab();

            if (m_bProductVersion < 2)
            {
                this.HideControlsV2();
            }
        }

        private void InitControlsDaliCommissioningTab()
        {
            this.RegisterEventHandlerOfDaliCommissioningTab();

            // All first-bus managers passed here were null-checked in the constructor. The views
            // can therefore rely on them being present.
            this.ticDaliCommissioning.Init(m_log, m_etsInfo, m_project, m_databaseManager, m_deviceCommunication, m_daliVirtualDeviceManager1, m_daliRealDeviceManager1, m_daliAssignmentManager1);
        }

        private void InitControlsDaliCommissioningSensorsTab()
        {
            this.RegisterEventHandlerOfDaliCommissioningSensorsTab();

            // This must only run after the first-bus sensor fields were assigned. Otherwise the
            // view receives null managers.
            this.ticDaliCommissioningSensors.Init(m_log, m_etsInfo, m_project, m_databaseManager, m_deviceCommunication, m_daliSensorChannelManager1, m_daliRealSensorManager1, m_daliSensorAssignmentManager1);
        }

        private void InitControlsDaliTestTab()
        {
            this.RegisterEventHandlerOfDaliTestTab();

            this.ticDaliTest.Init(m_log, m_etsInfo, m_project, m_databaseManager, m_deviceCommunication, m_daliVirtualDeviceManager1, m_daliRealDeviceManager1, m_daliSceneManager1);
        }

        private void InitControlsDocumentationTab()
        {
            this.RegisterEventHandlerOfConfigDocumentationTab();

            this.ticConfigDocumentation.Init(m_log, m_documentManager);
        }

        private void InitControlsExportImportTab()
        {
            this.RegisterEventHandlerOfConfigExportImportTab();

            this.ticConfigExportImport.Init(m_log, m_exportImportManager);
        }

        private void InitControlsFirstDaliSystem()
        {
            this.InitControlsDaliCommissioningTab();
            this.InitControlsDaliTestTab();
        }

        /// <summary>
        /// This must only be called after the *2 manager fields are set, as InitSecondDaliSystem
        /// does. The register helpers it calls dereference those managers.
        /// </summary>
        private void InitControlsSecondDaliSystem()
        {
            this.RegisterEventHandlerSecondDaliSystem();

            this.ticDaliCommissioning.InitSecondDaliSystemView(m_daliVirtualDeviceManager2, m_daliRealDeviceManager2, m_daliAssignmentManager2);
            this.ticDaliTest.InitSecondDaliSystemView(m_daliVirtualDeviceManager2, m_daliRealDeviceManager2, m_daliSceneManager2);
        }

        private void InitControlsSecondDaliSystemSensors()
        {
            this.RegisterEventHandlerSecondDaliSystemSensors();

            this.ticDaliCommissioningSensors.InitSecondDaliSystemView(m_daliSensorChannelManager2, m_daliRealSensorManager2, m_daliSensorAssignmentManager2);
        }

        private void InitControlsHelpTab()
        {
            this.ticHelp.Init(m_log, m_etsInfo);
        }

        private void InitControlsWelcomeTab()
        {
            this.RegisterEventHandlerOfWelcomeTab();

            this.ticWelcome.Init(m_log, m_etsInfo, m_bProductVersion);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Attaches the sensor managers of the first bus. Afterwards IsDataLoaded, IsWorkerBusy and
        /// DoCancelWorker can query them on version 2 or later. Before this call, those members
        /// throw a NullReferenceException on such devices, because they read the sensor fields
        /// unguarded.
        /// </summary>
        public void InitDaliSensorsOfFirstDaliSystem(
            IDaliSensorChannelManager _daliSensorChannelManager,
            IDaliRealSensorManager _daliRealSensorManager,
            IDaliSensorAssignmentManager _daliSensorAssignmentManager)
        {
            if (null == _daliSensorChannelManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannelManager"));

            if (null == _daliRealSensorManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorManager"));

            if (null == _daliSensorAssignmentManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorAssignmentManager"));

            // init members
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            // The fields are assigned before registering handlers. RegisterEventHandlerSensors
            // reads these fields, not the parameters.
            m_daliSensorChannelManager1 = _daliSensorChannelManager;
            m_daliRealSensorManager1 = _daliRealSensorManager;
            m_daliSensorAssignmentManager1 = _daliSensorAssignmentManager;

            // register event handler methods for sensors
            this.RegisterEventHandlerSensors();

            // init controls
            this.InitControlsDaliCommissioningSensorsTab();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Attaches the sensor managers of the second bus. The view's second-bus sensor panel is
        /// set up from the fields assigned here.
        /// </summary>
        public void InitDaliSensorsOfSecondDaliSystem(
            IDaliSensorChannelManager _daliSensorChannelManager,
            IDaliRealSensorManager _daliRealSensorManager,
            IDaliSensorAssignmentManager _daliSensorAssignmentManager)
        {
            if (null == _daliSensorChannelManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannelManager"));

            if (null == _daliRealSensorManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorManager"));

            if (null == _daliSensorAssignmentManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorAssignmentManager"));

            // init members
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            // The fields must be set before InitControlsSecondDaliSystemSensors, which registers
            // handlers and initialises the view from these fields.
            m_daliSensorChannelManager2 = _daliSensorChannelManager;
            m_daliRealSensorManager2 = _daliRealSensorManager;
            m_daliSensorAssignmentManager2 = _daliSensorAssignmentManager;

            // init controls
            this.InitControlsSecondDaliSystemSensors();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Enables the second bus. Setting m_daliAssignmentManager2 is what makes
        /// HasSecondDaliSystem return true. From then on the loaded and busy checks include the *2
        /// managers.
        /// </summary>
        public void InitSecondDaliSystem(IDaliVirtualDeviceManager _daliVirtualDeviceManager,
                                        IDaliRealDeviceManager _daliRealDeviceManager,
                                        IDaliAssignmentManager _assignmentManager,
                                        IDaliSceneManager _daliSceneManager
                    )
        {
            if (null == _daliVirtualDeviceManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));

            if (null == _daliRealDeviceManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));

            if (null == _assignmentManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_assignmentManager"));

            if (null == _daliSceneManager)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSceneManager"));

            // init members
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            // All four managers are assigned before the controls are initialised. The view and the
            // handler registration read the fields, and HasSecondDaliSystem keys off the
            // assignment manager alone.
            m_daliVirtualDeviceManager2 = _daliVirtualDeviceManager;
            m_daliRealDeviceManager2 = _daliRealDeviceManager;
            m_daliAssignmentManager2 = _assignmentManager;
            m_daliSceneManager2 = _daliSceneManager;

            // init controls
            this.InitControlsSecondDaliSystem();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion


        #region Methods (register/ unregister event handler methods for events)

        /// <summary>
        /// Every Register method first calls its Unregister counterpart. Removing a delegate that
        /// was never added has no effect, so calling Register again does not subscribe a handler
        /// twice. Without this, a handler would fire once per registration.
        /// </summary>
        private void RegisterEventHandler()
        {
            this.UnregisterEventHandler();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.OnIsVisibleChanged);
            this.tabControl.SelectionChanged += new SelectionChangedEventHandler(this.OnTabControl_SelectionChanged);

            this.RegisterEventHandlerOfDatabaseManager(m_databaseManager);
            this.RegisterEventHandlerOfExportImportManager(m_exportImportManager);
            this.RegisterEventHandlerOfDocumentManager(m_documentManager);
            this.RegisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
            this.RegisterEventHandlerOfDaliAssignmentManager(m_daliAssignmentManager1);
            this.RegisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager1);
            this.RegisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager1);
            this.RegisterEventHandlerOfDaliSceneManager(m_daliSceneManager1);
        }

        /// <summary>
        /// This runs in Dispose and from RegisterEventHandler. The constructor already guarantees
        /// that every manager named here is non-null.
        /// </summary>
        private void UnregisterEventHandler()
        {
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(this.OnIsVisibleChanged);
            this.tabControl.SelectionChanged -= new SelectionChangedEventHandler(this.OnTabControl_SelectionChanged);

            this.UnregisterEventHandlerOfDatabaseManager(m_databaseManager);
            this.UnregisterEventHandlerOfExportImportManager(m_exportImportManager);
            this.UnregisterEventHandlerOfDocumentManager(m_documentManager);
            this.UnregisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
            this.UnregisterEventHandlerOfDaliAssignmentManager(m_daliAssignmentManager1);
            this.UnregisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager1);
            this.UnregisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager1);
            this.UnregisterEventHandlerOfDaliSceneManager(m_daliSceneManager1);
        }

        /// <summary>
        /// This must only run after the first-bus sensor fields are set. The helpers it calls do
        /// not check for null.
        /// </summary>
        private void RegisterEventHandlerSensors()
        {
            this.UnregisterEventHandlerSensors();

            this.RegisterEventHandlerOfDaliSensorAssignmentManager(m_daliSensorAssignmentManager1);
            this.RegisterEventHandlerOfDaliRealSensorManager(m_daliRealSensorManager1);
            this.RegisterEventHandlerOfDaliSensorChannelManager(m_daliSensorChannelManager1);
        }

        private void UnregisterEventHandlerSensors()
        {
            this.UnregisterEventHandlerOfDaliSensorAssignmentManager(m_daliSensorAssignmentManager1);
            this.UnregisterEventHandlerOfDaliRealSensorManager(m_daliRealSensorManager1);
            this.UnregisterEventHandlerOfDaliSensorChannelManager(m_daliSensorChannelManager1);
        }

        private void RegisterEventHandlerSecondDaliSystem()
        {
            this.UnregisterEventHandlerSecondDaliSystem();

            this.RegisterEventHandlerOfDaliAssignmentManager(m_daliAssignmentManager2);
            this.RegisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager2);
            this.RegisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager2);
            this.RegisterEventHandlerOfDaliSceneManager(m_daliSceneManager2);
        }

        private void UnregisterEventHandlerSecondDaliSystem()
        {
            this.UnregisterEventHandlerOfDaliAssignmentManager(m_daliAssignmentManager2);
            this.UnregisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager2);
            this.UnregisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager2);
            this.UnregisterEventHandlerOfDaliSceneManager(m_daliSceneManager2);
        }

        private void RegisterEventHandlerSecondDaliSystemSensors()
        {
            this.UnregisterEventHandlerSecondDaliSystemSensors();

            this.RegisterEventHandlerOfDaliSensorAssignmentManager(m_daliSensorAssignmentManager2);
            this.RegisterEventHandlerOfDaliRealSensorManager(m_daliRealSensorManager2);
            this.RegisterEventHandlerOfDaliSensorChannelManager(m_daliSensorChannelManager2);
        }

        private void UnregisterEventHandlerSecondDaliSystemSensors()
        {
            this.UnregisterEventHandlerOfDaliSensorAssignmentManager(m_daliSensorAssignmentManager2);
            this.UnregisterEventHandlerOfDaliRealSensorManager(m_daliRealSensorManager2);
            this.UnregisterEventHandlerOfDaliSensorChannelManager(m_daliSensorChannelManager2);
        }



        /// <summary>
        /// The documentation and export/import tabs raise no events to this control yet. These
        /// pairs exist so Dispose and Init stay symmetrical.
        /// </summary>
        private void RegisterEventHandlerOfConfigDocumentationTab()
        {
        }

        private void UnregisterEventHandlerOfConfigDocumentationTab()
        {
        }
        
        private void RegisterEventHandlerOfConfigExportImportTab()
        {
        }

        private void UnregisterEventHandlerOfConfigExportImportTab()
        {
        }

        /// <summary>
        /// The tab views are created by InitializeComponent. The null guard only matters if this is
        /// reached before that call has run.
        /// </summary>
        private void RegisterEventHandlerOfDaliCommissioningTab()
        {
            if (null == this.ticDaliCommissioning)
                return;

            this.UnregisterEventHandlerOfDaliCommissioningTab();

            this.ticDaliCommissioning.NavigateToViewCalled += new EventHandler<Events.NavigateToViewCalledEventArgs>(this.OnTicDaliCommissioning_NavigateToViewCalled);
            this.ticDaliCommissioning.UseProjectedNameChanged += new EventHandler<Events.UseProjectedNameChangedEventArgs>(this.OnTicDaliCommissioning_UseProjectedNameChanged);
        }

        private void UnregisterEventHandlerOfDaliCommissioningTab()
        {
            if (null == this.ticDaliCommissioning)
                return;

            this.ticDaliCommissioning.NavigateToViewCalled -= new EventHandler<Events.NavigateToViewCalledEventArgs>(this.OnTicDaliCommissioning_NavigateToViewCalled);
            this.ticDaliCommissioning.UseProjectedNameChanged -= new EventHandler<Events.UseProjectedNameChangedEventArgs>(this.OnTicDaliCommissioning_UseProjectedNameChanged);
        }

        private void RegisterEventHandlerOfDaliCommissioningSensorsTab()
        {
            if (null == this.ticDaliCommissioningSensors)
                return;

            this.UnregisterEventHandlerOfDaliCommissioningSensorsTab();

            this.ticDaliCommissioningSensors.NavigateToViewCalled += new EventHandler<Events.NavigateToViewCalledEventArgs>(this.OnTicDaliCommissioningSensors_NavigateToViewCalled);
            this.ticDaliCommissioningSensors.UseProjectedNameChanged += new EventHandler<Events.UseProjectedNameChangedEventArgs>(this.OnTicDaliCommissioningSensors_UseProjectedNameChanged);
        }

        private void UnregisterEventHandlerOfDaliCommissioningSensorsTab()
        {
            if (null == this.ticDaliCommissioningSensors)
                return;

            this.ticDaliCommissioningSensors.NavigateToViewCalled -= new EventHandler<Events.NavigateToViewCalledEventArgs>(this.OnTicDaliCommissioningSensors_NavigateToViewCalled);
            this.ticDaliCommissioningSensors.UseProjectedNameChanged -= new EventHandler<Events.UseProjectedNameChangedEventArgs>(this.OnTicDaliCommissioningSensors_UseProjectedNameChanged);
        }

        /// <summary>
        /// The test tab currently has no events to subscribe. Only the symmetrical unregister call
        /// is kept.
        /// </summary>
        private void RegisterEventHandlerOfDaliTestTab()
        {
            if (null == this.ticDaliTest)
                return;

            this.UnregisterEventHandlerOfDaliTestTab();
        }

        private void UnregisterEventHandlerOfDaliTestTab()
        {
            if (null == this.ticDaliTest)
                return;
        }



        private void RegisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (null == _databaseManager)
                return;

            this.UnregisterEventHandlerOfDatabaseManager(_databaseManager);

            // A change of the device's last-modified stamp sets m_fIsDeviceModified. That flag
            // makes the next visibility change reload the data.
            _databaseManager.DeviceLastModifiedChanged += new EventHandler<Events.DeviceLastModifiedChangedEventArgs>(this.OnDatabaseManager_DeviceLastModifiedChanged);
            _databaseManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (null == _databaseManager)
                return;

            _databaseManager.DeviceLastModifiedChanged -= new EventHandler<Events.DeviceLastModifiedChangedEventArgs>(this.OnDatabaseManager_DeviceLastModifiedChanged);
            _databaseManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfExportImportManager(IExportImportManager _exportImportManager)
        {
            if (null == _exportImportManager)
                return;

            this.UnregisterEventHandlerOfExportImportManager(_exportImportManager);

            // While an import is active, its handler disables the data-dependent tabs. A
            // successful completion triggers an error check and a reload.
            _exportImportManager.ImportDataActiveChanged += new EventHandler<Events.ImportDataActiveChangedEventArgs>(this.OnExportImportManager_ImportDataActiveChanged);
            _exportImportManager.ImportDataCompleteEvent += new EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs>(this.OnExportImportManager_ImportDataComplete);
            _exportImportManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfExportImportManager(IExportImportManager _exportImportManager)
        {
            if (null == _exportImportManager)
                return;

            _exportImportManager.ImportDataActiveChanged -= new EventHandler<Events.ImportDataActiveChangedEventArgs>(this.OnExportImportManager_ImportDataActiveChanged);
            _exportImportManager.ImportDataCompleteEvent -= new EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs>(this.OnExportImportManager_ImportDataComplete);
            _exportImportManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDocumentManager(IDocumentManager _documentManager)
        {
            if (null == _documentManager)
                return;

            this.UnregisterEventHandlerOfDocumentManager(_documentManager);

            _documentManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDocumentManager(IDocumentManager _documentManager)
        {
            if (null == _documentManager)
                return;

            _documentManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        /// <summary>
        /// There is no null guard in this helper. It relies on the constructor having rejected a
        /// null device communication object.
        /// </summary>
        private void RegisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
        {
            this.UnregisterEventHandlerOfDeviceCommunication(_deviceCommunication);

            _deviceCommunication.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
        {
            _deviceCommunication.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        /// <summary>
        /// These helpers also skip the null guard. Callers must pass a non-null manager, which is
        /// why the second-bus variants are only called when that bus exists.
        /// </summary>
        private void RegisterEventHandlerOfDaliAssignmentManager(IDaliAssignmentManager _assignmentManager)
        {
            this.UnregisterEventHandlerOfDaliAssignmentManager(_assignmentManager);

            _assignmentManager.LoadDaliDevicesCompleteEvent += new EventHandler<Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs>(this.OnAssignmentManager_LoadDaliDevicesComplete);
            _assignmentManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliAssignmentManager(IDaliAssignmentManager _assignmentManager)
        {
            _assignmentManager.LoadDaliDevicesCompleteEvent -= new EventHandler<Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs>(this.OnAssignmentManager_LoadDaliDevicesComplete);
            _assignmentManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _realDeviceManager)
        {
            this.UnregisterEventHandlerOfDaliRealDeviceManager(_realDeviceManager);

            _realDeviceManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _realDeviceManager)
        {
            _realDeviceManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDaliRealSensorManager(IDaliRealSensorManager _realSensorManager)
        {
            this.UnregisterEventHandlerOfDaliRealSensorManager(_realSensorManager);

            _realSensorManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliRealSensorManager(IDaliRealSensorManager _realSensorManager)
        {
            _realSensorManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        /// <summary>
        /// Unlike the other DALI helpers, the scene helpers tolerate null. That lets them be called
        /// for the second bus before it is attached.
        /// </summary>
        private void RegisterEventHandlerOfDaliSceneManager(IDaliSceneManager _daliSceneManager)
        {
            if (null == _daliSceneManager)
                return;

            this.UnregisterEventHandlerOfDaliSceneManager(_daliSceneManager);

            _daliSceneManager.LoadDaliScenesCompleteEvent += new EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs>(this.OnDaliSceneManager_LoadDaliScenesCompleteEvent);
            _daliSceneManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliSceneManager(IDaliSceneManager _daliSceneManager)
        {
            if (null == _daliSceneManager)
                return;

            _daliSceneManager.LoadDaliScenesCompleteEvent -= new EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs>(this.OnDaliSceneManager_LoadDaliScenesCompleteEvent);
            _daliSceneManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDaliSensorAssignmentManager(IDaliSensorAssignmentManager _sensorAssignmentManager)
        {
            this.UnregisterEventHandlerOfDaliSensorAssignmentManager(_sensorAssignmentManager);

            _sensorAssignmentManager.LoadDaliSensorsCompleteEvent += new EventHandler<Events.LoadDaliSensorsFromEtsProjectCompleteEventArgs>(this.OnSensorAssignmentManager_LoadDaliSensorsComplete);
            _sensorAssignmentManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliSensorAssignmentManager(IDaliSensorAssignmentManager _sensorAssignmentManager)
        {
            _sensorAssignmentManager.LoadDaliSensorsCompleteEvent -= new EventHandler<Events.LoadDaliSensorsFromEtsProjectCompleteEventArgs>(this.OnSensorAssignmentManager_LoadDaliSensorsComplete);
            _sensorAssignmentManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDaliSensorChannelManager(IDaliSensorChannelManager _sensorChannelManager)
        {
            this.UnregisterEventHandlerOfDaliSensorChannelManager(_sensorChannelManager);

            _sensorChannelManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliSensorChannelManager(IDaliSensorChannelManager _sensorChannelManager)
        {
            _sensorChannelManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _virtualDeviceManager)
        {
            this.UnregisterEventHandlerOfDaliVirtualDeviceManager(_virtualDeviceManager);

            _virtualDeviceManager.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _virtualDeviceManager)
        {
            _virtualDeviceManager.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(this.OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfWelcomeTab()
        {
            this.UnregisterEventHandlerOfWelcomeTab();

            this.ticWelcome.NavigateToViewCalled += new EventHandler<Events.NavigateToViewCalledEventArgs>(this.OnTicWelcome_NavigateToViewCalled);
        }

        private void UnregisterEventHandlerOfWelcomeTab()
        {
            this.ticWelcome.NavigateToViewCalled -= new EventHandler<Events.NavigateToViewCalledEventArgs>(this.OnTicWelcome_NavigateToViewCalled);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Data counts as loaded only when every manager of every present bus reports Loaded.
        /// Sensor managers are included from product version 2 on. One bus still loading therefore
        /// keeps the UI disabled.
        /// </summary>
        private bool GetIsDataLoaded()
        {
            bool fIsDataLoaded = this.GetIsLoadedDaliDevices()
                                && this.GetIsLoadedDaliScenes();

            if (m_bProductVersion >= 2)
            {
                fIsDataLoaded = fIsDataLoaded && this.GetIsLoadedDaliSensors();
            }

            return fIsDataLoaded;
        }

        /// <summary>
        /// The second bus is only checked when HasSecondDaliSystem is true. Its device managers are
        /// assumed to have been set together with the assignment manager, as InitSecondDaliSystem
        /// does.
        /// </summary>
        private bool GetIsLoadedDaliDevices()
        {
            bool fIsLoadedDaliDevices = m_daliRealDeviceManager1.State == EnumDaliDeviceManagerState.Loaded
                                        && m_daliVirtualDeviceManager1.State == EnumDaliDeviceManagerState.Loaded;

            if (this.HasSecondDaliSystem())
            {
                fIsLoadedDaliDevices = fIsLoadedDaliDevices
                                        && m_daliRealDeviceManager2.State == EnumDaliDeviceManagerState.Loaded
                                        && m_daliVirtualDeviceManager2.State == EnumDaliDeviceManagerState.Loaded;
            }

            return fIsLoadedDaliDevices;
        }

        private bool GetIsLoadedDaliScenes()
        {
            bool fIsLoadedDaliScenes = m_daliSceneManager1.State == EnumDaliSceneManagerState.Loaded;

            if (this.HasSecondDaliSystem())
            {
                fIsLoadedDaliScenes = fIsLoadedDaliScenes
                                        && m_daliSceneManager2.State == EnumDaliSceneManagerState.Loaded;
            }

            return fIsLoadedDaliScenes;
        }

        private bool GetIsLoadedDaliSensors()
        {
            bool fIsLoadedDaliSensors = m_daliRealSensorManager1.State == EnumDaliSensorManagerState.Loaded
                                        && m_daliSensorChannelManager1.State == EnumDaliSensorManagerState.Loaded;

            if (this.HasSecondDaliSystem())
            {
                fIsLoadedDaliSensors = fIsLoadedDaliSensors
                                        && m_daliRealSensorManager2.State == EnumDaliSensorManagerState.Loaded
                                        && m_daliSensorChannelManager2.State == EnumDaliSensorManagerState.Loaded;
            }

            return fIsLoadedDaliSensors;
        }

        /// <summary>
        /// Returns true while any background loader is running. The load-complete handlers use this
        /// to hold back re-enabling the UI until the last worker has finished.
        /// </summary>
        private bool GetIsDataReloading()
        {
            bool fIsDataReloading = this.GetIsReloadingDaliDevices() || this.GetIsReloadingDaliScenes();

            if (m_bProductVersion >= 2)
            {
                fIsDataReloading = fIsDataReloading || this.GetIsReloadingDaliSensors();
            }

            return fIsDataReloading;
        }

        private bool GetIsReloadingDaliDevices()
        {
            return this.IsDaliRealDeviceManagerWorkerBusy() || this.IsDaliVirtualDeviceManagerWorkerBusy();
        }

        private bool GetIsReloadingDaliScenes()
        {
            return this.IsDaliSceneManagerWorkerBusy();
        }

        private bool GetIsReloadingDaliSensors()
        {
            return this.IsDaliRealSensorManagerWorkerBusy() || this.IsDaliSensorChannelManagerWorkerBusy();
        }

        private bool GetIsWorkerBusy()
        {
            bool fIsWorkerBusy = this.IsDaliRealDeviceManagerWorkerBusy()
                                || this.IsDaliVirtualDeviceManagerWorkerBusy()
                                || this.IsDaliSceneManagerWorkerBusy();

            if (m_bProductVersion >= 2)
            {
                fIsWorkerBusy = fIsWorkerBusy
                                || this.IsDaliRealSensorManagerWorkerBusy()
                                || this.IsDaliSensorChannelManagerWorkerBusy();
            }

            return fIsWorkerBusy;
        }

        /// <summary>
        /// The first-bus manager is always present. The second is checked by its own field rather
        /// than HasSecondDaliSystem, so a partially attached second bus is still handled.
        /// </summary>
        private bool IsDaliRealDeviceManagerWorkerBusy()
        {
            bool fIsBusy = false;

            fIsBusy = m_daliRealDeviceManager1.IsWorkerBusy;

            if (null != m_daliRealDeviceManager2)
            {
                fIsBusy = fIsBusy || m_daliRealDeviceManager2.IsWorkerBusy;
            }

            return fIsBusy;
        }

        private bool IsDaliRealSensorManagerWorkerBusy()
        {
            bool fIsBusy = false;

            fIsBusy = m_daliRealSensorManager1.IsWorkerBusy;

            if (null != m_daliRealSensorManager2)
            {
                fIsBusy = fIsBusy || m_daliRealSensorManager2.IsWorkerBusy;
            }

            return fIsBusy;
        }

        private bool IsDaliSensorChannelManagerWorkerBusy()
        {
            bool fIsBusy = false;

            fIsBusy = m_daliSensorChannelManager1.IsWorkerBusy;

            if (null != m_daliSensorChannelManager2)
            {
                fIsBusy = fIsBusy || m_daliSensorChannelManager2.IsWorkerBusy;
            }

            return fIsBusy;
        }

        private bool IsDaliVirtualDeviceManagerWorkerBusy()
        {
            bool fIsBusy = false;

            fIsBusy = m_daliVirtualDeviceManager1.IsWorkerBusy;

            if (null != m_daliVirtualDeviceManager2)
            {
                fIsBusy = fIsBusy || m_daliVirtualDeviceManager2.IsWorkerBusy;
            }

            return fIsBusy;
        }

        private bool IsDaliSceneManagerWorkerBusy()
        {
            bool fIsBusy = false;

            fIsBusy = m_daliSceneManager1.IsWorkerBusy;

            if (null != m_daliSceneManager2)
            {
                fIsBusy = fIsBusy || m_daliSceneManager2.IsWorkerBusy;
            }

            return fIsBusy;
        }

        private void DoCancelDaliRealDeviceManagerWorker()
        {
            m_daliRealDeviceManager1.DoCancelWorker();

            if (null != m_daliRealDeviceManager2)
            {
                m_daliRealDeviceManager2.DoCancelWorker();
            }
        }

        private void DoCancelDaliRealSensorManagerWorker()
        {
            m_daliRealSensorManager1.DoCancelWorker();

            if (null != m_daliRealSensorManager2)
            {
                m_daliRealSensorManager2.DoCancelWorker();
            }
        }

        private void DoCancelDaliSensorChannelManagerWorker()
        {
            m_daliSensorChannelManager1.DoCancelWorker();

            if (null != m_daliSensorChannelManager2)
            {
                m_daliSensorChannelManager2.DoCancelWorker();
            }
        }

        private void DoCancelDaliVirtualDeviceManagerWorker()
        {
            m_daliVirtualDeviceManager1.DoCancelWorker();

            if (null != m_daliVirtualDeviceManager2)
            {
                m_daliVirtualDeviceManager2.DoCancelWorker();
            }
        }

        private void DoCancelDaliSceneManagerWorker()
        {
            m_daliSceneManager1.DoCancelWorker();

            if (null != m_daliSceneManager2)
            {
                m_daliSceneManager2.DoCancelWorker();
            }
        }

        /// <summary>
        /// This stops blinking and identifying on the physical devices, waiting for each one in
        /// turn. The sensor step only runs from product version 2 on, when the sensor tab is in
        /// use.
        /// </summary>
        public async Task DoCancelDaliGatewayFunctions()
        {
            await this.ticDaliCommissioning.DeactivateBlinkingOfSelectedDaliRealDevicesAsync();

            if (m_bProductVersion >= 2)
            {
                await this.ticDaliCommissioningSensors.DeactivateIdentifyingOfSelectedDaliRealSensorsAsync();
            }
        }

        /// <summary>
        /// Every worker of both buses is cancelled, not just the busy ones. Each helper skips
        /// second-bus managers that are null.
        /// </summary>
        public void DoCancelWorker()
        {
            this.DoCancelDaliRealDeviceManagerWorker();
            this.DoCancelDaliVirtualDeviceManagerWorker();
            this.DoCancelDaliSceneManagerWorker();

            if (m_bProductVersion >= 2)
            {
                this.DoCancelDaliRealSensorManagerWorker();
                this.DoCancelDaliSensorChannelManagerWorker();
            }
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (this.IsWorkerBusy)
            {
                this.DoCancelWorker();
            }
        }

        /// <summary>
        /// Covers every tab whose content depends on imported data. Export/import and help stay
        /// enabled so the import itself remains reachable. The sensor tab only joins the set from
        /// version 2, because it is collapsed before that.
        /// </summary>
        private void EnableImportDataDependentTabItems(bool _fIsEnabled)
        {
            this.TabItemWelcomeView.IsEnabled = _fIsEnabled;
            this.TabItemDaliCommissioningView.IsEnabled = _fIsEnabled;
            this.TabItemDaliTestView.IsEnabled = _fIsEnabled;
            this.TabItemConfigDocumentationView.IsEnabled = _fIsEnabled;

            this.EnableProductVersionDependentTabItems(m_bProductVersion, _fIsEnabled);
        }

        private void EnableProductVersionDependentTabItems(byte _bProductVersion, bool _fIsEnabled)
        {
            if (_bProductVersion >= 2)
            {
                this.TabItemDaliCommissioningSensorsView.IsEnabled = _fIsEnabled;
            }
        }

        /// <summary>
        /// This disables the whole control, tab strip included. Only the load-complete handlers
        /// re-enable it, once everything is loaded and idle.
        /// </summary>
        void EnableUiControls(bool _fIsEnabled)
        {
            this.IsEnabled = _fIsEnabled;
        }

        /// <summary>
        /// Returns true when the database reports a commissioning error. In that case every tab
        /// shows the error state and the caller skips the reload. When the state is Ok, nothing is
        /// updated here.
        /// </summary>
        private bool CheckForErrorInCommissioningAndUpdateState()
        {
            bool fRetVal = false;

            Controls.StateControls.EnumErrorState eErrorState = Helper.ViewModelsHelper.GetErrorStateFromDatabase(m_databaseManager);

            if (eErrorState != Controls.StateControls.EnumErrorState.NoError)
            {
                fRetVal = true;

                this.ticDaliCommissioning.UpdateErrorState(eErrorState);
                this.ticDaliTest.UpdateErrorState(eErrorState);

                if (m_bProductVersion >= 2)
                {
                    this.ticDaliCommissioningSensors.UpdateErrorState(eErrorState);
                }
            }

            return fRetVal;
        }

        /// <summary>
        /// The second bus is detected by its assignment manager alone. InitSecondDaliSystem sets
        /// all four second-bus device managers together, so this field is enough.
        /// </summary>
        private bool HasSecondDaliSystem()
        {
            return null != m_daliAssignmentManager2;
        }

        private void HideTabControlHeader()
        {
            foreach (TabItem item in this.tabControl.Items)
            {
                item.Visibility = Visibility.Collapsed;
            }
        }

        #endregion



        #region EventHandler methods

        /// <summary>
        /// The three load-complete handlers share one rule. Each loader fires its own completion
        /// event, and the UI is re-enabled only when the last one finishes, with nothing still
        /// reloading and everything Loaded. An earlier completion leaves the UI disabled.
        /// </summary>
        private void OnAssignmentManager_LoadDaliDevicesComplete(object sender, Events.LoadDaliDevicesFromEtsProjectCompleteEventArgs e)
        {
            if (!this.IsDataReloading && this.IsDataLoaded)
            {
                this.EnableUiControls(true);
            }
        }

        private void OnSensorAssignmentManager_LoadDaliSensorsComplete(object sender, Events.LoadDaliSensorsFromEtsProjectCompleteEventArgs e)
        {
            if (!this.IsDataReloading && this.IsDataLoaded)
            {
                this.EnableUiControls(true);
            }
        }

        private void OnDaliSceneManager_LoadDaliScenesCompleteEvent(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (!this.IsDataReloading && this.IsDataLoaded)
            {
                this.EnableUiControls(true);
            }
        }

        private void OnDatabaseManager_DeviceLastModifiedChanged(object sender, Events.DeviceLastModifiedChangedEventArgs e)
        {
            // Equal stamps clear the flag, so an event carrying an unchanged value does not force
            // a reload.
            m_fIsDeviceModified = (e.NewValue != e.OldValue);

            DateTime dtNewValues = e.NewValue.ToLocalTime();
            DateTime dtOldValue = e.OldValue.ToLocalTime();

            // The stamps are converted to local time and formatted with literal separators. This
            // keeps the log text independent of the current culture. Example: 05.03.2024 14:07:09.
            string newVal = dtNewValues.ToString("dd'.'MM'.'yyyy' 'HH':'mm':'ss");
            string oldVal = dtOldValue.ToString("dd'.'MM'.'yyyy' 'HH':'mm':'ss");

            string format = "Device modified. [Actual time stamp: {0}; Previous time stamp: {1}]";
            string s = string.Format(format, newVal, oldVal);

            this.LogInfoMsg(s);
        }

        private void OnExportImportManager_ImportDataActiveChanged(object sender, Events.ImportDataActiveChangedEventArgs e)
        {
            bool fNewValue = e.IsActive;

            // The tabs are disabled while the import runs and re-enabled when it ends. This holds
            // whether the import succeeds or fails.
            this.EnableImportDataDependentTabItems(!fNewValue);
        }

        private void OnExportImportManager_ImportDataComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A reload happens only after a successful import. An error, a cancellation, a null
            // result, or a result with Success false leaves the views as they are. The result is
            // assumed to be an ImportDataWorkerResult; any other type makes the as-cast null and
            // throws a NullReferenceException.
            if (null == e.Error && false == e.Cancelled
                && null != e.Result
                && true == (e.Result as ImportDataWorkerResult).Success)
            {
                this.CheckForErrorInCommissioningAndReload();
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool fNewValue = (bool)e.NewValue;

            // When the control is hidden, the modified flag is cleared. On showing again, it
            // reloads only if the device changed in between or the data never finished loading.
            if (false == fNewValue)
            {
                this.ResetFlagIsDeviceMofified();
            }
            else if (true == fNewValue)
            {
                if (this.IsDeviceModified || false == this.IsDataLoaded)
                {
                    this.CheckForErrorInCommissioningAndReload();
                }
            }
        }

        private void OnTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as lists inside the tabs.
            // Only a real tab switch on this TabControl should stop blinking and identifying.
            if (!(e.Source is TabControl))
                return;

            if (!(sender is TabControl))
                return;

            // The returned tasks are not awaited, so the device calls may still be running after
            // the tab has changed.
            this.ticDaliCommissioning.DeactivateBlinkingOfSelectedDaliRealDevicesAsync();

            if (m_bProductVersion >= 2)
            {
                this.ticDaliCommissioningSensors.DeactivateIdentifyingOfSelectedDaliRealSensorsAsync();
            }

            // Marked as handled so the event does not bubble further to the hosting application's
            // selectors.
            e.Handled = true;
        }

        private void OnTicDaliCommissioning_NavigateToViewCalled(object sender, Events.NavigateToViewCalledEventArgs e)
        {
            this.NavigateToView(e.View, e.DaliSystem);
        }

        private void OnTicDaliCommissioning_UseProjectedNameChanged(object sender, Events.UseProjectedNameChangedEventArgs e)
        {
            this.ticDaliTest.SetUseProjectedName(e.DaliSystem, e.UseProjectedName);
        }

        private void OnTicDaliCommissioningSensors_NavigateToViewCalled(object sender, Events.NavigateToViewCalledEventArgs e)
        {
            this.NavigateToView(e.View, e.DaliSystem);
        }

        /// <summary>
        /// Projected names are only shared from the device commissioning tab to the test tab. The
        /// sensor tab's change is deliberately ignored.
        /// </summary>
        private void OnTicDaliCommissioningSensors_UseProjectedNameChanged(object sender, Events.UseProjectedNameChangedEventArgs e)
        {
        }

        private void OnTicWelcome_NavigateToViewCalled(object sender, Events.NavigateToViewCalledEventArgs e)
        {
            this.NavigateToView(e.View, e.DaliSystem);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Public entry point for the host as well. When a commissioning error is found, the error
        /// state is shown in place of reloading.
        /// </summary>
        public void CheckForErrorInCommissioningAndReload()
        {
            if (!this.CheckForErrorInCommissioningAndUpdateState())
            {
                this.Reload();
            }
        }

        /// <summary>
        /// The optional bus selects the sub-tab inside the target view. A null bus leaves that
        /// view's current sub-tab unchanged. An unknown view value throws.
        /// </summary>
        private void NavigateToView(Events.EnumView _eView, EnumDaliSystem? _neDaliSystem = null)
        {
            switch (_eView)
            {
                case Events.EnumView.ConfigDocumentation:
                    this.SelectTabItemConfigDocumentation();
                    break;

                case Events.EnumView.ConfigExportImport:
                    this.SelectTabItemConfigExportImport();
                    break;

                case Events.EnumView.DaliCommissioning:
                    this.SelectTabItemDaliCommissioning(_neDaliSystem);
                    break;

                case Events.EnumView.DaliCommissioningSensors:
                    this.SelectTabItemDaliCommissioningSensors(_neDaliSystem);
                    break;

                case Events.EnumView.DaliTest:
                    this.SelectTabItemDaliTest(_neDaliSystem);
                    break;

                case Events.EnumView.Help:
                    this.SelectTabItemHelp();
                    break;

                case Events.EnumView.Welcome:
                    this.SelectTabItemWelcome();
                    break;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("_eView", (int)_eView, typeof(Events.EnumView));
            }
        }

        /// <summary>
        /// The UI is disabled first. The load-complete handlers re-enable it once every reload has
        /// finished. The modified flag is cleared afterwards so the next visibility change does not
        /// reload again.
        /// </summary>
        private void Reload()
        {
            this.EnableUiControls(false);

            this.ticDaliCommissioning.Reload();
            this.ticDaliTest.Reload();

            if (m_bProductVersion >= 2)
            {
                this.ticDaliCommissioningSensors.Reload();
            }

            this.ResetFlagIsDeviceMofified();
        }

        public void ResetFlagIsDeviceMofified()
        {
            m_fIsDeviceModified = false;
        }

        private void SelectTabItemConfigDocumentation()
        {
            this.tabControl.SelectedItem = this.TabItemConfigDocumentationView;
        }

        private void SelectTabItemConfigExportImport()
        {
            this.tabControl.SelectedItem = this.TabItemConfigExportImportView;
        }

        private void SelectTabItemDaliCommissioning(EnumDaliSystem? _neDaliSystem = null)
        {
            this.tabControl.SelectedItem = this.TabItemDaliCommissioningView;

            if (_neDaliSystem.HasValue)
            {
                this.ticDaliCommissioning.SelectTabItem(_neDaliSystem.Value);
            }
        }

        private void SelectTabItemDaliCommissioningSensors(EnumDaliSystem? _neDaliSystem = null)
        {
            this.tabControl.SelectedItem = this.TabItemDaliCommissioningSensorsView;

            if (_neDaliSystem.HasValue)
            {
                this.ticDaliCommissioningSensors.SelectTabItem(_neDaliSystem.Value);
            }
        }

        private void SelectTabItemDaliTest(EnumDaliSystem? _neDaliSystem = null)
        {
            this.tabControl.SelectedItem = this.TabItemDaliTestView;

            if (_neDaliSystem.HasValue)
            {
                this.ticDaliTest.SelectTabItem(_neDaliSystem.Value);
            }
        }

        private void SelectTabItemHelp()
        {
            this.tabControl.SelectedItem = this.TabItemHelpView;
        }

        private void SelectTabItemWelcome()
        {
            this.tabControl.SelectedItem = this.TabItemWelcomeView;
        }

        #endregion


        public void OnDebugMessageEvent(object sender, Events.DebugMessageEventArgs e)
        {
        }

        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(_sFormat, _obj);
        }

        #region Debug controls

        /// <summary>
        /// Only hiding is implemented. The current debug row height is saved before collapsing, so
        /// a later show could restore it; the first call saves the 120 set in XAML.
        /// </summary>
        public void ShowDebugControls(bool _fIsVisible)
        {
            if (!_fIsVisible)
            {
                m_glLastRowHeightDebugControl = rowDbgControl.Height;

                rowDbgSplitter.Height = GridLength.Auto;
                rowDbgControl.Height = GridLength.Auto;
                gsDbgSplitter.Visibility = System.Windows.Visibility.Collapsed;
                ucDebug.Hide();
            }
        }

        private void OnDebugControl_BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.ShowDebugControls(false);
            this.tabControl.Focus();
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
        }

        #endregion

    }
}
