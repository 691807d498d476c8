// Stand-in for ETS's SDK (Knx.Ets.Sdk.AddIns.AddInViews): the contracts between the tool and a
// device configuration add-in, and the context the tool hands to the add-in at start.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace Knx.Ets.Sdk.AddIns.AddInViews
{
   /// <summary>
   /// What the tool gives an add-in in Initialize: the open project and the id under which the
   /// add-in keeps its data in the project.
   /// </summary>
   public interface IInitializationContext
   {
      Knx.Ets.Sdk.Project.Project Project { get; }
      string AddInId { get; }
   }

   /// <summary>
   /// The context a host builds for one add-in and one project.
   /// </summary>
   public class InitializationContext : IInitializationContext
   {
      public InitializationContext(Knx.Ets.Sdk.Project.Project _project, string _sAddInId)
      {
         Project = _project;
         AddInId = _sAddInId;
      }

      public Knx.Ets.Sdk.Project.Project Project { get; }
      public string AddInId { get; }
   }

   /// <summary>
   /// Base contract of an add-in: started once with the context, disposed when the tool closes it.
   /// </summary>
   public interface IEts4AddInV2 : IDisposable
   {
      void Initialize(IInitializationContext _initializationContext);
      void Ets4SelectionChanged(IEnumerable<DomObject> _selectedObjects);
      FrameworkElement GetAddInUI();
      void ToolbarItemClick(string _sItemIdentifier);
      FrameworkElement GetSidebarControl(IEnumerable<object> _selectedObjects);
   }

   /// <summary>
   /// A device configuration add-in: the tool asks it for the UI of the selected devices.
   /// </summary>
   public interface IDeviceConfigurationAddIn
   {
      string AppId { get; }
      XmlDocument Configuration { get; }
      XmlDocument UserConfiguration { get; }
      FrameworkElement GetDcaUi(IEnumerable<Knx.Ets.Sdk.Project.Device> _devices);
      FrameworkElement GetSidebarProperties(IEnumerable<object> _selectedObjects);
      bool ShowConfigurationDialog(XmlDocument _configuration, XmlDocument _userConfiguration);
   }

   /// <summary>
   /// Why the tool is about to touch devices.
   /// </summary>
   public enum DcaLifeCycleEventReasons
   {
      PROJECT_DOWNLOAD,
      PROJECT_DOWNLOAD_ALL_DEVICES
   }

   /// <summary>
   /// Project and device life-cycle notifications sent to a device configuration add-in.
   /// </summary>
   public interface IDeviceConfigurationLifeCycleEvent
   {
      void OnProjectOpened(Knx.Ets.Sdk.Project.Project _openedProject);
      void OnProjectClosing(Knx.Ets.Sdk.Project.Project _closingProject, bool _fChangesSinceProjectOpened);
      void OnDeviceAffectingOperationIsStarting(DcaLifeCycleEventReasons _reason, IEnumerable<Knx.Ets.Sdk.Project.Device> _affectedDevices);
   }
}
