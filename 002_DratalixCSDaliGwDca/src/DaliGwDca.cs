using System;
using System.AddIn;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.KnxEtsAppLibrary;
using Knx.Ets.Sdk;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.Knx.Ets.Sdk.Project;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.CS.DaliGwDca.Properties;
using Project = Knx.Ets.Sdk.Project.Project;

namespace Dratalix.CS.DaliGwDca
{
   /// <summary>
   /// The AddIn name must stay the same as GetAppName and the dialog captions, since it is how the
   /// tool lists the plug-in.
   /// </summary>
   [AddIn("DALI Gateway Colour DCA", Version = "2.0.0.1471", Publisher = "SELSATIA Talrator")]
   public class DaliGwDca : DisposableBase, IDeviceConfigurationAddIn, IEts4AddInV2, IDeviceConfigurationLifeCycleEvent
   {
      #region constants

      private const string sNAME_PROJECT_CONFIGURATION = "ProjectConfiguration";

      /// <summary>
      /// Holds the same character as cDELIMETER_PLUGIN_NAME, as a string so it can be concatenated.
      /// </summary>
      private static readonly string sDELIMETER_PLUGIN_NAME = ('_').ToString();
      private const char cDELIMETER_PLUGIN_NAME = '_';

      #endregion constants


      #region variables

      private ILogger    m_log;
      private IEtsInfo   m_etsInfo;

      private IProject   m_project;

      private DcaInfoUI  m_dcaInfoUI;
      private DaliGwDcaUI m_daliGwDcaUI;

      private IEnumerable<IDevice> m_devices;
      private IDevice m_previousSelectedDevice;
      private IDeviceCommunication m_deviceCommunication;

      private IDatabaseManager m_databaseManager;
      private IDeviceManager m_deviceManager;
      private IExportImportManager m_exportImportManager;

      private IDaliVirtualDeviceManager m_virtualDaliDeviceManager1;
      private IDaliRealDeviceManager m_realDaliDeviceManager1;
      private IDaliAssignmentManager m_assignmentManager1;
      private IDaliSceneManager m_daliSceneManager1;

      private IDaliSensorChannelManager m_daliSensorChannelManager1;
      private IDaliRealSensorManager m_daliRealSensorManager1;
      private IDaliSensorAssignmentManager m_daliSensorAssignmentManager1;

      private IDaliVirtualDeviceManager m_virtualDaliDeviceManager2;
      private IDaliRealDeviceManager m_realDaliDeviceManager2;
      private IDaliAssignmentManager m_assignmentManager2;
      private IDaliSceneManager m_daliSceneManager2;

      private IDaliSensorChannelManager m_daliSensorChannelManager2;
      private IDaliRealSensorManager m_daliRealSensorManager2;
      private IDaliSensorAssignmentManager m_daliSensorAssignmentManager2;

      private IDocumentManager m_documentManager;

      #endregion variables

      #region properties

      /// <summary>
      /// CodeBase is a file URI; unescaping its path turns "%20" back into spaces so the directory
      /// can be used as a file path.
      /// </summary>
      public static string AssemblyDirectory
      {
         get
         {
            UriBuilder oUri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(oUri.Path));
         }
      }

      #endregion properties


      #region methods

      /// <summary>
      /// Only informs the user of a conflict; initialisation continues afterwards either way.
      /// </summary>
      private void CheckEtsSdkVersion()
      {
         Version expectedVersion;
         Version actualVersion;

         if (!CSVersion.CheckEtsSdkVersion(out expectedVersion, out actualVersion))
         {
            // The arguments arrive crosswise from CSVersion, so "expected" here holds the
            // referenced SDK version and "actual" the loaded one.
            m_log.Info(DaliGwConst.sREPORT_ERROR_ETS_VERSION_CONFLICT, expectedVersion.ToString(), actualVersion.ToString());

            string sExpectedVersion = string.Format(Dratalix.CS.DaliGwDca.Properties.Resources.sFormat_Version_ETS, expectedVersion.Major, expectedVersion.Minor, expectedVersion.Build); // required version
            string sActualVersion   = string.Format(Dratalix.CS.DaliGwDca.Properties.Resources.sFormat_Version_ETS, actualVersion.Major, actualVersion.Minor, actualVersion.Build); // available version

            string sCaption = string.Format(Dratalix.CS.DaliGwDca.Properties.Resources.sCaptionInfo, GetAppName());
            EtsMessageBox.Show( string.Format( Dratalix.CS.DaliGwDca.Properties.Resources.sHintEtsVersionConflict,
                                               GetAppName(),
                                               sExpectedVersion,
                                               sActualVersion),
                                sCaption,
                                FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).ProductName,
                                KnxEtsAppLibrary.MessageBoxes.MessageBoxButton.OK,
                                KnxEtsAppLibrary.MessageBoxes.MessageBoxImage.Information );
         }
      }

      #endregion methods


      #region interface IDeviceConfigurationAddIn

      public static string GetAppName()
      {
         return "DALI Gateway Colour DCA";
      }

      /// <summary>
      /// Identifier of the application program; it is also appended to the plug-in name used for
      /// logging.
      /// </summary>
      public string AppId
      {
         get { return "M0008-A01A2"; }
      }

      public FrameworkElement GetSidebarProperties(IEnumerable<object> selectedObjects)
      {
         return null;
      }

      public System.Xml.XmlDocument Configuration
      {
         get { return null; }
      }

      public XmlDocument UserConfiguration
      {
         get { return null; }
      }

      #endregion interface IDeviceConfigurationAddIn


      #region interface IEts4AddInV2

      /// <summary>
      /// Disposes the UI before the device communication and managers it uses, then nulls every
      /// field so a second call has nothing to release.
      /// </summary>
      protected override void Dispose(bool _fDisposing)
      {
         if (Disposed)
         {
            return;
         }

         if (_fDisposing)
         {
            ReleaseDcaObjects();
         }

         base.Dispose(_fDisposing);
      }

      public void Ets4SelectionChanged(IEnumerable<DomObject> selectedObjects)
      {
         //--------------------------------------------
         // not implemented
         //--------------------------------------------
      }

      public FrameworkElement GetAddInUI()
      {
         return null;
      }

      /// <summary>
      /// Called on every selection; reuses the existing UI while the same gateway stays selected
      /// and rebuilds it when another one is chosen.
      /// </summary>
      public FrameworkElement GetDcaUi(IEnumerable<global::Knx.Ets.Sdk.Project.Device> _devices)
      {
         m_devices = new EnumerableDeviceAdapter(_devices);

         //-----------------------------------------------
         // no particular information
         // Only if one DALI device is selected, the specific UI is displayed.
         int nCountSelectedDevices = CSHelper.GetNumberOfElementsFromEnumerable(m_devices);

         // Several selected devices get the generic info view instead of the gateway screen.
         if (nCountSelectedDevices > 1)
         {
            if (m_dcaInfoUI == null)
               m_dcaInfoUI = new DcaInfoUI();

            return m_dcaInfoUI;
         }

         #region check do DALI gateway to new selected device changed
         // ElementAt(0) throws if the selection is empty, since only counts above one are handled
         // before.
         IDevice device = m_devices.ElementAt(0);

         bool fNewDaliDeviceSelected = false;

         // The first selection is never treated as a change; the UI and database manager are then
         // created because their fields are still null.
         if (m_previousSelectedDevice != null)
         {
            if (m_previousSelectedDevice.Id != device.Id)
               fNewDaliDeviceSelected = true;
         }

         m_previousSelectedDevice = device;

         if (device.ParameterInstanceRefs.Count() > 1)
         {
            bool fIsActive = device.ParameterInstanceRefs.ElementAt(0).IsActive;
         }
         #endregion

         // The UI, device communication and managers of the previous gateway are disposed before a
         // new DatabaseManager replaces the old one.
         if ((m_databaseManager == null) || (fNewDaliDeviceSelected))
         {
            ReleaseDcaObjects();
            m_databaseManager = new DatabaseManager(m_log, m_project, device);
            m_databaseManager.Init();
         }

         bool fReInitAll = false;

         if (fNewDaliDeviceSelected)
         {
            fReInitAll = true;
         }

         if ((m_daliGwDcaUI == null) || (fReInitAll))
         {
            m_daliGwDcaUI = CreateDcaUi(device);
         }

         return m_daliGwDcaUI;
      }

      /// <summary>
      /// Disposes the UI before the device communication and managers it uses, and nulls each field.
      /// </summary>
      private void ReleaseDcaObjects()
      {
         // Fields set to null after disposal make a later GetDcaUi rebuild them instead of
         // reusing disposed objects.
         if (m_daliGwDcaUI != null)
         {
            m_daliGwDcaUI.Dispose();
            m_daliGwDcaUI = null;
         }

         if (m_deviceCommunication != null)
         {
            m_deviceCommunication.Dispose();
            m_deviceCommunication = null;
         }

         if (m_databaseManager != null)
         {
            m_databaseManager.Dispose();
            m_databaseManager = null;
         }

         if (m_deviceManager != null)
         {
            m_deviceManager.Dispose();
            m_deviceManager = null;
         }

         if (m_exportImportManager != null)
         {
            m_exportImportManager.Dispose();
            m_exportImportManager = null;
         }

         if (m_documentManager != null)
         {
            m_documentManager.Dispose();
            m_documentManager = null;
         }

         if (m_virtualDaliDeviceManager1 != null)
         {
            m_virtualDaliDeviceManager1.Dispose();
            m_virtualDaliDeviceManager1 = null;
         }

         if (m_realDaliDeviceManager1 != null)
         {
            m_realDaliDeviceManager1.Dispose();
            m_realDaliDeviceManager1 = null;
         }

         if (m_assignmentManager1 != null)
         {
            m_assignmentManager1.Dispose();
            m_assignmentManager1 = null;
         }

         if (m_daliSceneManager1 != null)
         {
            m_daliSceneManager1.Dispose();
            m_daliSceneManager1 = null;
         }

         if (m_daliSensorChannelManager1 != null)
         {
            m_daliSensorChannelManager1.Dispose();
            m_daliSensorChannelManager1 = null;
         }

         if (m_daliRealSensorManager1 != null)
         {
            m_daliRealSensorManager1.Dispose();
            m_daliRealSensorManager1 = null;
         }

         if (m_daliSensorAssignmentManager1 != null)
         {
            m_daliSensorAssignmentManager1.Dispose();
            m_daliSensorAssignmentManager1 = null;
         }

         if (m_virtualDaliDeviceManager2 != null)
         {
            m_virtualDaliDeviceManager2.Dispose();
            m_virtualDaliDeviceManager2 = null;
         }

         if (m_realDaliDeviceManager2 != null)
         {
            m_realDaliDeviceManager2.Dispose();
            m_realDaliDeviceManager2 = null;
         }

         if (m_assignmentManager2 != null)
         {
            m_assignmentManager2.Dispose();
            m_assignmentManager2 = null;
         }

         if (m_daliSceneManager2 != null)
         {
            m_daliSceneManager2.Dispose();
            m_daliSceneManager2 = null;
         }

         if (m_daliSensorChannelManager2 != null)
         {
            m_daliSensorChannelManager2.Dispose();
            m_daliSensorChannelManager2 = null;
         }

         if (m_daliRealSensorManager2 != null)
         {
            m_daliRealSensorManager2.Dispose();
            m_daliRealSensorManager2 = null;
         }

         if (m_daliSensorAssignmentManager2 != null)
         {
            m_daliSensorAssignmentManager2.Dispose();
            m_daliSensorAssignmentManager2 = null;
         }
      }

      /// <summary>
      /// Order matters: device and database managers come first, because the assignment, scene and
      /// document managers and the UI take them as constructor arguments.
      /// </summary>
      private DaliGwDcaUI CreateDcaUi(IDevice _device)
      {
         m_deviceManager = new CSDeviceManager(m_log, m_project, null);
         m_deviceManager.Devices = m_devices;

         // Both values are read once here and decide which optional managers are built for this
         // device.
         bool fHasSecondDaliSystem = m_databaseManager.HasSecondDaliSystem();
         byte bProductVersion      = m_databaseManager.GetProductVersion();

         m_exportImportManager = new ExportImportManager(m_log, m_project, _device, bProductVersion);

         m_deviceCommunication = new DeviceCommunication(m_log, m_etsInfo, m_project, _device, fHasSecondDaliSystem);

         //-----------------------------------------------
         // DALI System 1
         m_virtualDaliDeviceManager1 = new DaliVirtualDeviceManager(m_log,
                                                                    m_project,
                                                                    _device,
                                                                    EnumDaliSystem.Dali1,
                                                                    m_databaseManager
                                                                    );

         m_realDaliDeviceManager1 = new DaliRealDeviceManager(m_log,
                                                           m_project,
                                                           _device,
                                                           EnumDaliSystem.Dali1,
                                                           m_databaseManager
                                                           );


         m_assignmentManager1 = new DaliAssignmentManager(m_log,
                                                          m_project,
                                                          _device,
                                                          EnumDaliSystem.Dali1,
                                                          m_databaseManager,
                                                          m_deviceCommunication,
                                                          m_virtualDaliDeviceManager1,
                                                          m_realDaliDeviceManager1
                                                          );

         m_daliSceneManager1 = new DaliSceneManager(m_log,
                                                    m_project,
                                                    _device,
                                                    EnumDaliSystem.Dali1,
                                                    m_databaseManager
                                                    );

         m_documentManager = new DocumentManager(m_log,
                                                 m_project,
                                                 _device,
                                                 m_databaseManager,
                                                 m_virtualDaliDeviceManager1,
                                                 m_realDaliDeviceManager1
                                                 );

         DaliGwDcaUI dcaUi = new DaliGwDcaUI(m_log,
                                             m_etsInfo,
                                             m_project,
                                             m_databaseManager,
                                             m_exportImportManager,
                                             m_documentManager,
                                             m_deviceCommunication,
                                             m_virtualDaliDeviceManager1,
                                             m_realDaliDeviceManager1,
                                             m_assignmentManager1,
                                             m_daliSceneManager1
                                             );

         // Sensor managers exist only from product version 2; below that their fields stay null.
         if (bProductVersion >= DaliGwConst.bPRODUCT_VERSION_V2)
         {
            m_daliSensorChannelManager1 = new DaliSensorChannelManager(m_log,
                                                                       m_project,
                                                                       _device,
                                                                       EnumDaliSystem.Dali1,
                                                                       m_databaseManager);

            m_daliRealSensorManager1 = new DaliRealSensorManager(m_log,
                                                                 m_project,
                                                                 _device,
                                                                 EnumDaliSystem.Dali1,
                                                                 m_databaseManager);

            // Takes the sensor channel and sensor managers just created, so those must be built
            // first.
            m_daliSensorAssignmentManager1 = new DaliSensorAssignmentManager(m_log,
                                                                             m_project,
                                                                             _device,
                                                                             EnumDaliSystem.Dali1,
                                                                             m_databaseManager,
                                                                             m_deviceCommunication,
                                                                             m_daliSensorChannelManager1,
                                                                             m_daliRealSensorManager1);

            // The document manager and UI receive sensor managers only after the UI object exists,
            // through these separate init calls.
            m_documentManager.InitDaliSensorsOfFirstDaliSystem(m_daliSensorChannelManager1, m_daliRealSensorManager1);

            dcaUi.InitDaliSensorsOfFirstDaliSystem(m_daliSensorChannelManager1, m_daliRealSensorManager1, m_daliSensorAssignmentManager1);
         }

         //-----------------------------------------------
         // DALI System 2
         if (fHasSecondDaliSystem)
         {
            m_virtualDaliDeviceManager2 = new DaliVirtualDeviceManager(m_log,
                                                                       m_project,
                                                                       _device,
                                                                       EnumDaliSystem.Dali2,
                                                                       m_databaseManager
                                                                       );

            m_realDaliDeviceManager2 = new DaliRealDeviceManager(m_log,
                                                              m_project,
                                                              _device,
                                                              EnumDaliSystem.Dali2,
                                                              m_databaseManager
                                                              );


            m_assignmentManager2 = new DaliAssignmentManager(m_log,
                                                             m_project,
                                                             _device,
                                                             EnumDaliSystem.Dali2,
                                                             m_databaseManager,
                                                             m_deviceCommunication,
                                                             m_virtualDaliDeviceManager2,
                                                             m_realDaliDeviceManager2
                                                             );

            m_daliSceneManager2 = new DaliSceneManager(m_log,
                                                       m_project,
                                                       _device,
                                                       EnumDaliSystem.Dali2,
                                                       m_databaseManager
                                                       );


            // Second-system managers are handed to the document manager and UI after construction,
            // as they were not passed to the UI constructor.
            m_documentManager.InitSecondDaliSystem(m_virtualDaliDeviceManager2, m_realDaliDeviceManager2);

            dcaUi.InitSecondDaliSystem(m_virtualDaliDeviceManager2, m_realDaliDeviceManager2, m_assignmentManager2, m_daliSceneManager2);

            if (bProductVersion >= DaliGwConst.bPRODUCT_VERSION_V2)
            {
               m_daliSensorChannelManager2 = new DaliSensorChannelManager(m_log,
                                                                          m_project,
                                                                          _device,
                                                                          EnumDaliSystem.Dali2,
                                                                          m_databaseManager);

               m_daliRealSensorManager2 = new DaliRealSensorManager(m_log,
                                                                    m_project,
                                                                    _device,
                                                                    EnumDaliSystem.Dali2,
                                                                    m_databaseManager);

               m_daliSensorAssignmentManager2 = new DaliSensorAssignmentManager(m_log,
                                                                                m_project,
                                                                                _device,
                                                                                EnumDaliSystem.Dali2,
                                                                                m_databaseManager,
                                                                                m_deviceCommunication,
                                                                                m_daliSensorChannelManager2,
                                                                                m_daliRealSensorManager2);

               m_documentManager.InitDaliSensorsOfSecondDaliSystem(m_daliSensorChannelManager2, m_daliRealSensorManager2);

               dcaUi.InitDaliSensorsOfSecondDaliSystem(m_daliSensorChannelManager2, m_daliRealSensorManager2, m_daliSensorAssignmentManager2);
            }
         }

         return dcaUi;
      }

      /// <summary>
      /// The logger must exist before CheckEtsSdkVersion, which logs through m_log when versions
      /// differ.
      /// </summary>
      public void Initialize(global::Knx.Ets.Sdk.AddIns.AddInViews.IInitializationContext initializationContext)
      {
         m_log = this.CreateLogger();

         CheckEtsSdkVersion();

         Dratalix.Knx.Ets.Sdk.AddIns.AddInViews.IInitializationContext initializationContextNet = new InitializationContextAdapter(initializationContext);

         m_project = initializationContextNet.Project;

         m_etsInfo = new CSEtsInfo(m_log, initializationContextNet, AppId);
      }

      private ILogger CreateLogger()
      {
         return new CSLoggerEts(CreatePluginName(AppId));
      }

      /// <summary>
      /// Example: a file description "DALI GW" with AppId "M0008-A01A2" gives "DALI
      /// GW_M0008-A01A2"; an empty AppId leaves the description alone.
      /// </summary>
      private string CreatePluginName(string _sAppId)
      {
         string sPluginName = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileDescription;

         if (!string.IsNullOrEmpty(_sAppId))
            sPluginName += sDELIMETER_PLUGIN_NAME + _sAppId;

         return sPluginName;
      }

      public void ToolbarItemClick(string itemIdentifier)
      {
         //--------------------------------------------
         // not implemented
         //--------------------------------------------
      }      

      public FrameworkElement GetSidebarControl(IEnumerable<object> selectedObjects)
      {
         return null;
      }
      #endregion interface IEts4AddInV2


      #region interface IDeviceConfigurationLifeCycleEvent
      /// <summary>
      /// Dereferences m_daliGwDcaUI, so the caller must ensure the UI exists.
      /// </summary>
      private async System.Threading.Tasks.Task DoCancelDaliGatewayFunctions()
      {
         await m_daliGwDcaUI.DoCancelDaliGatewayFunctions();
      }

      private void DoCancelWorkerIfIsBusy()
      {
         m_daliGwDcaUI.DoCancelWorkerIfIsBusy();
      }

      private bool IsAnyWorkerBusy()
      {
         return m_daliGwDcaUI.IsWorkerBusy;
      }

      public void OnProjectOpened(Project openedProject)
      {
         //--------------------------------------------
         // not implemented
         //--------------------------------------------
      }

      public void OnProjectClosing(Project closingProject, bool changesSinceProjectOpened)
      {
         //--------------------------------------------
         // not implemented
         //--------------------------------------------
      }

      /// <summary>
      /// async void: the tool is not made to wait for the cancellation, and an exception thrown
      /// after the await is not passed back to it.
      /// </summary>
      public async void OnDeviceAffectingOperationIsStarting(DcaLifeCycleEventReasons _reason, IEnumerable<global::Knx.Ets.Sdk.Project.Device> _affectedDevices)
      {
         if (m_daliGwDcaUI != null)
         {
            // Busy workers are cancelled for every reason, downloads included.
            DoCancelWorkerIfIsBusy();

            // Cancel on Download may cause a hang-up of the KNX upload!
            if ((_reason != DcaLifeCycleEventReasons.PROJECT_DOWNLOAD) && (_reason != DcaLifeCycleEventReasons.PROJECT_DOWNLOAD_ALL_DEVICES))
            {
               await DoCancelDaliGatewayFunctions();
            }
         }
            
      }

      #endregion interface IDeviceConfigurationLifeCycleEvent


      #region abstract interface IAddInBase

      public bool ShowConfigurationDialog(XmlDocument _configuration, XmlDocument _userConfiguration)
      {
         return false;
      }

      #endregion abstract interface IAddInBase
   }
}
