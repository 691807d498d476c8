namespace Dratalix.CS.DaliGwDca.Views
{
  using Dratalix.CS;
  using Dratalix.CS.Controls;
  using Dratalix.CS.DaliGwDca.Controls;
  using Dratalix.CS.DaliGwDca.Events;
  using Dratalix.CS.DaliGwDca.Helper;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.Contracts;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Documents;
  using System.Windows.Input;
  using System.Windows.Media;

  public partial class RealSensorsView : UserControl, IDisposable, IIsUpdatable
  {
    #region [Private variables]

    /// <summary>
    /// The lock object is static, so every view shares one lock for its update counter.
    /// </summary>
    private static readonly object m_lockObject = new object ();

    private bool      m_fDisposed;
    private int       m_nUpdateCounter;
    private ILogger   m_log;
    private IGatewayFunctionsDaliSystem m_gatewayFunctionsDaliSystem;
    private IDaliRealSensorManager      m_daliRealSensorManager;
    private EnumDaliSystem              m_eDaliSystem;

    private ContextMenu m_cmTviSensors;
    private MenuItem    m_cmiRealSensorIdentifyStart;
    private MenuItem    m_cmiRealSensorIdentifyStop;
    private MenuItem    m_cmiRealSensorEdit;
    private MenuItem    m_cmiRealSensorDelete;

    private bool        m_fIdentifySelected;
    private bool        m_fStoppingOfIdentifySelectedIsPending;

    /// <summary>
    /// Um den eindeutigen Namen (<see cref="IDaliBaseSensor.Name"/>) konvertieren
    /// in einen benutzerdefinierten Namen aus dem Textfeld [ProjectedName].
    /// </summary>
    private bool        m_fUseProjectedName;

    private bool        m_fIdentifyingOfSelectedDaliRealSensorsIsActive;

    #endregion [Private variables]


    #region [Public properties]

    public bool IdentifySelected
    {
      get { return m_fIdentifySelected; }
      set { SetIdentifySelected (value); }
    }

    public bool IdentifyingOfSelectedDaliRealSensorsIsActive
    {
      get { return m_fIdentifyingOfSelectedDaliRealSensorsIsActive; }
    }

    public bool StoppingOfIdentifySelectedIsPending
    {
      get { return m_fStoppingOfIdentifySelectedIsPending; }
    }

    public bool CanIdentifySelected
    {
      // True as soon as the tree has any items; the current selection is not checked.
      get { return tvRealSensors.HasItems; }
    }

    /// <summary>
    /// Um den eindeutigen Namen (<see cref="IDaliBaseSensor.Name"/>) konvertieren
    /// in einen benutzerdefinierten Namen aus dem Textfeld [ProjectedName].
    /// </summary>
    public bool UseProjectedName
    {
      get { return m_fUseProjectedName; }
      set { SetUseProjectedName (value); }
    }

    #endregion [Public properties]


    public event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;

    public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


    #region [Ctor]

    public RealSensorsView ()
    {
      InitializeComponent ();

      m_fDisposed                 = false;
      m_nUpdateCounter            = 0;

      m_log                       = null;
      m_gatewayFunctionsDaliSystem= null;
      m_daliRealSensorManager     = null;
      m_eDaliSystem               = EnumDaliSystem.Dali1;

      m_fIdentifySelected         = false;
      m_fUseProjectedName         = false;
      m_fIdentifyingOfSelectedDaliRealSensorsIsActive = false;
      m_fStoppingOfIdentifySelectedIsPending          = false;
    } // RealSensorsView()


    #endregion [Ctor]


    #region [IDisposable pattern]

    public void Dispose ()
    {
      Dispose (true);
      GC.SuppressFinalize (this);
    } // Dispose ()


    protected virtual void Dispose (bool _fDisposing)
    {
      if (m_fDisposed)
      {
        return;
      }
      if (_fDisposing)
      {
        // dispose managed resources
        UnregisterEventHandler ();
      }

      m_fDisposed = true;
    } // Dispose

    #endregion [IDisposable pattern]


    #region [Public methods]

    /// <summary>
    /// Increases the update counter. 
    /// Use <see cref="IIsUpdatable.EndUpdate"/> to decrease the update counter.
    /// </summary>
    public void BeginUpdate ()
    {
      lock (m_lockObject)
      {
        m_nUpdateCounter++;
      }
    } // BeginUpdate ()


    /// <summary>
    /// Returns a value whether this instance is in the update process.
    /// </summary>
    /// <returns>
    /// 'true' if this instance is in the update process, otherwise 'false'.
    /// </returns>
    public bool IsUpdating ()
    {
      bool    fIsUpdating = false;

      lock (m_lockObject)
      {
        fIsUpdating = m_nUpdateCounter > 0;
      }

      return (fIsUpdating);
    } // IsUpdating ()


    /// <summary>
    /// Decreases the update counter if this instance is in the update process.
    /// Use <see cref="IIsUpdatable.BeginUpdate"/> to increase the update counter.
    /// </summary>
    public void EndUpdate ()
    {
      // The counter never goes below zero: EndUpdate without a matching BeginUpdate does nothing.
      lock (m_lockObject)
      {
        if (m_nUpdateCounter > 0)
        {
          m_nUpdateCounter--;
        }
      }
    } // EndUpdate ()


    public void Init (ILogger _log, IDeviceCommunication _deviceCommunication, IDaliRealSensorManager _daliRealSensorManager)
    {
      if (_log == null)
      {
        throw new ArgumentNullException (string.Format ("Argument is not valid. ['{0}' must not be 'null']", nameof (_log)));
      }
      if (_deviceCommunication == null)
      {
        throw new ArgumentNullException (string.Format ("Argument is not valid. ['{0}' must not be 'null']", nameof (_deviceCommunication)));
      }
      if (_daliRealSensorManager == null)
      {
        throw new ArgumentNullException (string.Format ("Argument is not valid. ['{0}' must not be 'null']", nameof (_daliRealSensorManager)));
      }

      m_log           = _log;
      m_daliRealSensorManager = _daliRealSensorManager;
      // The gateway functions are chosen by the manager's DALI system, which replaces the Dali1
      // default set in the constructor.
      m_eDaliSystem           = m_daliRealSensorManager.DaliSystem;

      IGatewayFunctions   gatewayFunctions = _deviceCommunication.GatewayFunctions;
      UnregisterEventHandler ();
      m_gatewayFunctionsDaliSystem = gatewayFunctions.GetDaliSystem (m_eDaliSystem);

      InitControls ();
    } // Init ()


    private void InitControls ()
    {
      // init tree view context menu
      InitTreeViewContextMenu ();

      RegisterEventHandler ();
    } // InitControls ()


    private void InitTreeViewContextMenu ()
    {
      m_cmTviSensors = this.FindResource ("cmTviRealSensors") as ContextMenu;
      foreach (var child in m_cmTviSensors.Items)
      {
        var menuItem = (Control) child as MenuItem;
        if (menuItem != null)
        {
          if ("cmiRealSensorIdentifyStart".Equals (menuItem.Name))
          {
            m_cmiRealSensorIdentifyStart = menuItem;
            m_cmiRealSensorIdentifyStart.Click -=  OnMenuItemRealSensorIdentifyStart_Click;
            m_cmiRealSensorIdentifyStart.Click +=  OnMenuItemRealSensorIdentifyStart_Click;
          }
          else if ("cmiRealSensorIdentifyStop".Equals (menuItem.Name))
          {
            m_cmiRealSensorIdentifyStop = menuItem;
            m_cmiRealSensorIdentifyStop.Click -=  OnMenuItemRealSensorIdentifyStop_Click;
            m_cmiRealSensorIdentifyStop.Click +=  OnMenuItemRealSensorIdentifyStop_Click;
          }
          else if ("cmiRealSensorEdit".Equals (menuItem.Name))
          {
            m_cmiRealSensorEdit = menuItem;
            m_cmiRealSensorEdit.Click -=  OnMenuItemRealSensorEdit_Click;
            m_cmiRealSensorEdit.Click +=  OnMenuItemRealSensorEdit_Click;
          }
          else if ("cmiRealSensorDelete".Equals (menuItem.Name))
          {
            m_cmiRealSensorDelete = menuItem;
            m_cmiRealSensorDelete.Click -=  OnMenuItemRealSensorDelete_Click;
            m_cmiRealSensorDelete.Click +=  OnMenuItemRealSensorDelete_Click;
          }
          else
          {
            // Any menu item in the resource that is not handled here stops initialization, so new
            // menu items need a branch here.
            throw new ResourceReferenceKeyNotFoundException ("Resource reference key not found. [Key '{0}' not handled]", menuItem.Name);
          }
        }
      }
    } // InitTreeViewContextMenu ()


    private void RegisterEventHandler ()
    {
      // Handlers are removed before they are added, so calling Init again does not attach them
      // twice.
      UnregisterEventHandler ();

      tvRealSensors.SelectedItemChanged += OnTvSensors_SelectedItemChanged;
      tvRealSensors.SelectionChanged    += OnTvSensors_SelectionChanged;

      m_gatewayFunctionsDaliSystem.FunctionCallIsActiveChanged        += OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged;
      m_gatewayFunctionsDaliSystem.FunctionSequenceIsActiveChanged    += OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged;
    } // RegisterEventHandler ()


    private void UnregisterEventHandler ()
    {
      tvRealSensors.SelectedItemChanged -= OnTvSensors_SelectedItemChanged;
      tvRealSensors.SelectionChanged    -= OnTvSensors_SelectionChanged;

      if (m_gatewayFunctionsDaliSystem != null)
      {
        m_gatewayFunctionsDaliSystem.FunctionCallIsActiveChanged        -= OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged;
        m_gatewayFunctionsDaliSystem.FunctionSequenceIsActiveChanged    -= OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged;
      }
    } // UnregisterEventHandler ()


    public void Hide ()
    {
      Visibility = Visibility.Collapsed;
    } // Hide ()


    public void Show ()
    {
      Visibility = Visibility.Visible;
    } // Show ()


    private TreeListViewItem CreateTreeViewItemRealSensor (uint _nNumber, IDaliRealSensor _realDaliSensor)
    {
      var tvmi = new TreeListViewItem ();
      var tag = new RealSensorsTreeElementTag (EnumRealSensorsTreeElementType.tetDaliRealSensor, _realDaliSensor);
      string       sName = CreateDisplayNameForRealSensor (_realDaliSensor);
      string    sAddress = CreateDisplayShortAddressForRealSensor (_realDaliSensor);
      string   sOptText1 = null;
      string   sOptText2 = null;
      ImageSource imgSrc = HelperSensorsViews.GetImageForDaliRealSensor (_realDaliSensor);
      // A new item blinks when its sensor is selected and identifying is active or requested, so a
      // rebuilt tree keeps blinking.
      bool   fDoBlinking = HasIdentifyingOfDaliRealSensorToBeActive (_realDaliSensor);
      string sOptNumber  = Convert.ToString (_nNumber);
      // Short address 0 is shown as '----' rather than as a number.
      if (_realDaliSensor.ShortAddress == 0)
      {
        sAddress = "----";
      }
      bool        fRotate;
      Viewbox    oViewbox = HelperSensorsViews.GetViewboxFromSensorStates (this, _realDaliSensor.AssignmentState, out fRotate);
      var comparableDaliRealSensor = new ComparableDaliRealSensor (_realDaliSensor, UseProjectedName);

      var       objCustom = CreateCustomTreeViewItemObject (imgSrc, sName, true, sOptText1, fDoBlinking, sAddress, sOptText2, null, oViewbox, fRotate, sOptNumber, comparableDaliRealSensor, _realDaliSensor);
      objCustom.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;

      tvmi.Header         = objCustom;
      tvmi.Tag            = tag;
      tvmi.ContextMenu    = m_cmTviSensors;
      tvmi.ContextMenuOpening   += OnCmTreeViewItem_ContextMenuOpening;
      tvmi.ContextMenuClosing   += OnCmTreeViewItem_ContextMenuClosing;
      tvmi.MouseDoubleClick     += OnTviSensor_MouseDoubleClick;

      return tvmi;
    } // CreateTreeViewItemRealSensor ()


    private TreeListViewItem CreateTreeViewItemRealSensorInstance (IDaliRealSensorInstance _realDaliSensorInstance)
    {
      var tvmi = new TreeListViewItem ();
      var tag = new RealSensorsTreeElementTag (EnumRealSensorsTreeElementType.tetDaliRealSensorInstance, _realDaliSensorInstance);
      string       sName = CreateDisplayNameForRealSensorInstance (_realDaliSensorInstance);
      string   sOptText1 = CreateDisplayInstanceNumberForRealSensorInstance (_realDaliSensorInstance);
      string   sOptText2 = CreateDisplayTypeForRealSensorInstance (_realDaliSensorInstance);
      string   sOptText3 = CreateDisplayTypeToolTipForRealSensorInstance (_realDaliSensorInstance);
      ImageSource   imgSrc = HelperSensorsViews.GetImageForDaliRealSensorInstance (_realDaliSensorInstance);
      bool   fDoBlinking = false;
      bool        fRotate;
      Viewbox    oViewbox = HelperSensorsViews.GetViewboxFromSensorStates (this, _realDaliSensorInstance.AssignmentState, out fRotate);
      var comparableDaliRealSensorInstance = new ComparableDaliRealSensorInstance (_realDaliSensorInstance);

      var objCustom = CreateCustomTreeViewItemObject (imgSrc, sName, false, null, fDoBlinking, sOptText1, sOptText2, sOptText3, oViewbox, fRotate, string.Empty, comparableDaliRealSensorInstance, _realDaliSensorInstance);
      objCustom.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;

      tvmi.Header             = objCustom;
      tvmi.Tag                = tag;
      tvmi.ContextMenu        = m_cmTviSensors;
      tvmi.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
      tvmi.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;
      tvmi.MouseMove          += OnTviSensorInstance_MouseMove;
      tvmi.GiveFeedback       += OnTviSensorInstance_GiveFeedback;
      tvmi.MouseDoubleClick   += OnTviSensorInstance_MouseDoubleClick;

      return tvmi;
    } // CreateTreeViewItemRealSensorInstance ()


    private bool HasIdentifyingOfDaliRealSensorToBeActive (IDaliRealSensor _daliRealSensor)
    {
      return (_daliRealSensor.IsSelected && (m_fIdentifySelected || m_fIdentifyingOfSelectedDaliRealSensorsIsActive));
    } // HasIdentifyingOfDaliRealSensorToBeActive ()


    private bool HasMultipleDaliRealSensorInstancesSelected ()
    {
      var liSelectedDaliRealSensorInstances = new List<IDaliRealSensorInstance> ();
      m_daliRealSensorManager.GetSelectedDaliRealSensorInstances (ref liSelectedDaliRealSensorInstances);
      return (liSelectedDaliRealSensorInstances.Count > 1);
    } // HasMultipleDaliRealSensorInstancesSelected ()


    /// <summary>
    /// Handler for event 'PropertyChanged' of custom treeview item object.
    /// </summary>
    private void OnCustomTreeViewItemObject_PropertyChanged (object sender, PropertyChangedEventArgs e)
    {
      ICustomTreeViewItemObject  customTreeViewItemObject = sender as ICustomTreeViewItemObject;

      if (e.PropertyName == nameof (ICustomTreeViewItemObject.NodeText))
      {
        #region [Rename real sensor]

        string sNodeText = customTreeViewItemObject.NodeText;

        var realSensor = customTreeViewItemObject.Tag as IDaliRealSensor;
        if (realSensor != null)
        {
          string sRenamedNodeText = m_daliRealSensorManager.RenameDaliRealSensor (realSensor, sNodeText);
          // The manager may change the requested name; the returned name is written back so the
          // tree shows the stored name. The write-back raises this event again with text that now
          // matches.
          if (sRenamedNodeText != sNodeText)
          {
            customTreeViewItemObject.NodeText = sRenamedNodeText;
          }
        }
        #endregion [Rename real sensor]
      }
    } // OnCustomTreeViewItemObject_PropertyChanged ()


    private void OnTviSensor_MouseDoubleClick (object sender, MouseButtonEventArgs e)
    {
      var tvi = sender as TreeListViewItem;
      if (tvi == null)
      {
        return;
      }


      bool isTreeViewItemTypeDaliRealSensor = IsTreeViewItemTypeDaliRealSensor (tvi);
    }


    private void OnTviSensorInstance_MouseDoubleClick (object sender, MouseButtonEventArgs e)
    {
      var tvi = sender as TreeListViewItem;
      if (tvi == null)
      {
        return;
      }


      bool isTreeViewItemTypeDaliRealSensorInstance = IsTreeViewItemTypeDaliRealSensorInstance (tvi);
    }


    private void OnTviSensorInstance_GiveFeedback (object sender, GiveFeedbackEventArgs e)
    {
      base.OnGiveFeedback (e);

      // Shows the 'No' cursor whenever the drop target does not accept a copy, even if it would
      // accept a move.
      if (e.Effects == DragDropEffects.None || !e.Effects.HasFlag (DragDropEffects.Copy))
      {
        Mouse.SetCursor (System.Windows.Input.Cursors.No);
        e.Handled = true;
      }
    } // OnTviSensorInstance_GiveFeedback ()


    private void OnTviSensorInstance_MouseMove (object sender, MouseEventArgs e)
    {
      base.OnMouseMove (e);

      var tvi = sender as TreeListViewItem;
      if (tvi == null)
      {
        return;
      }
      // Dragging starts on any mouse move with the left button held, which would interrupt an
      // in-place rename.
      if (IsAnyTreeListViewItemInEditMode ())
      {
        // prevent drag operation while any tree view item is in edit mode
        return;
      }

      if (e.LeftButton == MouseButtonState.Pressed)
      {
        IDaliRealSensorInstance assignSensorInstance = null;

        // special discovery: there is no pure drag and drop if multiple tree view items are selected 
        // -> in such a case set this property to 'null'
        if (!HasMultipleDaliRealSensorInstancesSelected ())
        {
          assignSensorInstance = GetDaliRealSensorInstanceFromTreeListViewItem (tvi);
        }


        // data object for transmit data to the drop control
        var assignSensorInstanceData = new AssignSensorInstanceData (assignSensorInstance);
        var dataObject = new DataObject (typeof (AssignSensorInstanceData), assignSensorInstanceData);
        DragDrop.DoDragDrop (tvi, dataObject, DragDropEffects.Copy | DragDropEffects.Move);
      }
    } // OnTviSensorInstance_MouseMove ()


    private bool IsAnyTreeListViewItemInEditMode ()
    {
      bool    bIsInEditMode = false;
      // Only top-level items are checked, so only sensor nodes count; an instance node in edit
      // mode does not block dragging.
      foreach (var child in tvRealSensors.Items)
      {
        var tvi = child as TreeListViewItem;
        if (tvi.Header != null && (tvi.Header as ICustomTreeViewItemObject).IsEditModeActiveNodeText)
        {
          bIsInEditMode = true;
          break;
        }
      }
      return bIsInEditMode;
    } // IsAnyTreeListViewItemInEditMode ()


    /// <summary>
    /// Gibt die Anzahl gefundener <see cref="IDaliRealSensorInstance"/>
    /// gemäss dem definierten Filter zurück und übergibt diese via Referenz der
    /// übergebenen Liste.
    /// </summary>
    public int GetSensorInstancesFromTreeView (ref List<IDaliRealSensorInstance> _liSensorInstances, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
    {
      int    nFound = 0;

      CSHelper.CreateOrClearList (ref _liSensorInstances);
      foreach (TreeListViewItem tvi in tvRealSensors.Items)
      {
        nFound += GetSensorInstancesFromTreeViewItem (tvi, ref _liSensorInstances, _fnIsSelected, _enState);
      }

      return nFound;
    } // GetSensorInstancesFromTreeView ()


    private int GetSensorInstancesFromTreeViewItem (TreeListViewItem _tvi, ref List<IDaliRealSensorInstance> _liSensorInstances, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
    {
      int nFound = 0;

      if (IsTreeViewItemTypeDaliRealSensorInstance (_tvi))
      {
        var tag             = _tvi.Tag as RealSensorsTreeElementTag;
        var daliRealSensorInstance = tag.Sensor as IDaliRealSensorInstance;

        if (daliRealSensorInstance != null && 
            m_daliRealSensorManager.IsMatchDaliBaseSensor (daliRealSensorInstance, _fnIsSelected, _enState))
        {
          _liSensorInstances.Add (daliRealSensorInstance);
          nFound++;
        }
      }

      foreach (TreeListViewItem item in _tvi.Items)
      {
        nFound += GetSensorInstancesFromTreeViewItem (item, ref _liSensorInstances, _fnIsSelected, _enState);
      }

      return nFound;
    } // GetSensorInstancesFromTreeViewItem ()


    /// <summary>
    /// Gibt die Anzahl gefundener <see cref="IDaliRealSensor"/>
    /// gemäss dem definierten Filter zurück und übergibt diese via Referenz der
    /// übergebenen Liste.
    /// </summary>
    public int GetSensorsFromTreeView (ref List<IDaliRealSensor> _liSensors, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
    {
      int    nFound = 0;

      CSHelper.CreateOrClearList (ref _liSensors);
      foreach (TreeListViewItem tvi in tvRealSensors.Items)
      {
        nFound += GetSensorsFromTreeViewItem (tvi, ref _liSensors, _fnIsSelected, _enState);
      }

      return nFound;
    } // GetSensorsFromTreeView ()


    private int GetSensorsFromTreeViewItem (TreeListViewItem _tvi, ref List<IDaliRealSensor> _liSensors, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState)
    {
      int nFound = 0;

      if (IsTreeViewItemTypeDaliRealSensor (_tvi))
      {
        var tag       = _tvi.Tag as RealSensorsTreeElementTag;
        var daliRealSensor = tag.Sensor as IDaliRealSensor;

        if (daliRealSensor != null && 
            m_daliRealSensorManager.IsMatchDaliBaseSensor (daliRealSensor, _fnIsSelected, _enState))
        {
          _liSensors.Add (daliRealSensor);
          nFound++;
        }
      }

      foreach (TreeListViewItem item in _tvi.Items)
      {
        nFound += GetSensorsFromTreeViewItem (item, ref _liSensors, _fnIsSelected, _enState);
      }

      return nFound;
    } // GetSensorsFromTreeViewItem ()


    private TreeListViewItem GetTreeViewItemFromSensor (ItemCollection _items, IDaliBaseSensor _baseSensor)
    {
      TreeListViewItem  ret = null;

      foreach (TreeListViewItem tvi in _items)
      {
        var tag = tvi.Tag as RealSensorsTreeElementTag;
        if (tag != null && tag.Sensor != null)
        {
          if (tag.Sensor.ID == _baseSensor.ID)
          {
            return tvi;
          }
        }
        // Depth-first search by sensor ID; the first match wins, and null is returned if no item
        // in the subtree matches.
        ret = GetTreeViewItemFromSensor (tvi.Items, _baseSensor);
        if (ret != null)
        {
          break;
        }
      }

      return ret;
    } // GetTreeViewItemFromSensor ()


    private bool GetIsSelectedFromCorrespondigSensor (TreeListViewItem _tvi)
    {
      bool   fIsSelected = false;

      if (_tvi != null)
      {
        var treeElementTag = _tvi.Tag as RealSensorsTreeElementTag;
        if (treeElementTag != null && treeElementTag.Sensor != null)
        {
          fIsSelected = GetIsSelectedFromSensor (treeElementTag.Sensor);
        }
      }

      return fIsSelected;
    } // GetIsSelectedFromCorrespondigSensor ()


    private bool GetIsSelectedFromSensor (IDaliBaseSensor _baseSensor)
    {
      return _baseSensor.IsSelected;
    } // GetIsSelectedFromSensor ()


    private void SetIsSelectedOfCorrespondigSensor (TreeListViewItem _tvi)
    {
      if (_tvi == null)
      {
        return;
      }

      var treeElementTag = _tvi.Tag as RealSensorsTreeElementTag;
      if (treeElementTag != null && treeElementTag.Sensor != null)
      {
        SetIsSelectedOfSensor (treeElementTag.Sensor, _tvi.IsItemSelected);
      }
    } // SetIsSelectedOfCorrespondigSensor ()


    private void SetIsSelectedOfSensor (IDaliBaseSensor _baseSensor, bool _fIsSlected)
    {
      _baseSensor.IsSelected = _fIsSlected;
    } // SetIsSelectedOfSensor ()


    private bool AreMultipleTreeViewItemsSelected (TreeListViewItem _tvi)
    {
      // ensure that tree view item contains real sensor 
      if (!IsTreeViewItemTypeDaliRealSensor (_tvi))
      {
        return false;
      }

      bool    fReturn = false;
      if (_tvi.IsItemSelected && tvRealSensors.SelectedTreeViewItems.Count > 1)
      {
        fReturn = true;
      }

      return fReturn;
    } // AreMultipleTreeViewItemsSelected ()


    private static bool IsTreeViewItemTypeDaliRealSensor (TreeListViewItem _tvi)
    {
      bool    bReturn = false;
      if (GetDaliRealSensorFromTreeListViewItem (_tvi) != null)
      {
        bReturn = true;
      }
      return bReturn;
    } // IsTreeViewItemTypeDaliRealSensor ()


    private static bool IsTreeViewItemTypeDaliRealSensorInstance (TreeListViewItem _tvi)
    {
      bool    bReturn = false;
      if (GetDaliRealSensorInstanceFromTreeListViewItem (_tvi) != null)
      {
        bReturn = true;
      }
      return bReturn;
    } // IsTreeViewItemTypeDaliRealSensorInstance ()


    private static IDaliRealSensor GetDaliRealSensorFromTreeListViewItem (TreeListViewItem _tvi)
    {
      if (_tvi == null)
      {
        return null;
      }

      return GetBaseSensorFromTreeElementTag (_tvi.Tag as RealSensorsTreeElementTag) as IDaliRealSensor;
    } // GetDaliRealSensorFromTreeListViewItem ()


    private static IDaliRealSensorInstance GetDaliRealSensorInstanceFromTreeListViewItem (TreeListViewItem _tvi)
    {
      if (_tvi == null)
      {
        return null;
      }
      IDaliRealSensorInstance   ret = null;
      var tag = _tvi.Tag as RealSensorsTreeElementTag;
      if (tag != null)
      {
        ret = tag.Sensor as IDaliRealSensorInstance;
      }
      return ret;
    } // GetDaliRealSensorInstanceFromTreeListViewItem ()


    public void ReloadSensorsView ()
    {
      #region [Clear TreeView and reload all real sensors]

      // The tree is cleared, refilled, then selection and expansion are restored from the sensors'
      // IsSelected, in that order, because the restore step reads the new items.
      if (tvRealSensors.HasItems)
      {
        tvRealSensors.Items.Clear ();
      }

      DoReadRealSensors (tvRealSensors);

      // update selection state and expand all tree view items
      UpdateTreeViewSelectionStateAndExpand (tvRealSensors);
      #endregion [Clear TreeView and reload all real sensors]


      // setzt Spaltenbreiten, bezogen auf alle Knoten - WORKAROUND
      tvRealSensors.RefreshColumnsWidth ();
    } // ReloadSensorsView ()


    #endregion [Public methods]


    #region [Private methods]

    /// <summary>
    /// Creates the string '<![CDATA[<line number>]]> <instance owner> <instance number> <instance type>';
    /// e.a. '##0001 OW-113-MultiSensor-14x1T/ST-Ctrl-Gerät IN 1 RWS[4]'
    /// </summary>
    /// <param name="_realSensorInstance"></param>
    /// <returns></returns>
		private string CreateDisplayInstanceNumberForRealSensorInstance (IDaliRealSensorInstance _realSensorInstance)
    {
      return (ComparableDaliRealSensorInstance.CreateDisplayInstanceNumber (_realSensorInstance));
		} // CreateDisplayInstanceNumberForRealSensorInstance ()


    /// <summary>
    /// Creates the string '<![CDATA[<instance owner> <instance number>]]>';
    /// e.a. 'OW-113-MultiSensor-14x1T/ST-Ctrl-Gerät IN 1'
    /// </summary>
		private string CreateDisplayNameForRealSensor (IDaliRealSensor _realSensor)
    {
      return (ComparableDaliRealSensor.CreateDisplayName (_realSensor, UseProjectedName));
		} // CreateDisplayNameForRealSensor ()


    /// <summary>
    /// Creates the string '<![CDATA[<instance owner> <instance number> RWS[4]]]>';
    /// e.a. 'OW-113-MultiSensor-14x1T/ST-Ctrl-Gerät IN 1 RWS[4]'
    /// </summary>
		private string CreateDisplayNameForRealSensorInstance (IDaliRealSensorInstance _realSensorInstance)
    {
      return (ComparableDaliRealSensorInstance.CreateDisplayName (_realSensorInstance));
    } // CreateDisplayNameForRealSensorInstance ()


    /// <summary>
    /// Creates the short address of the real sensor as string.
    /// </summary>
    private string CreateDisplayShortAddressForRealSensor (IDaliRealSensor _realSensor)
    {
      return (Convert.ToString (_realSensor.ShortAddress));
		} // CreateDisplayShortAddressForRealSensor ()


    /// <summary>
    /// Creates the type of the real sensor instance as string;
    /// e.a. 'UPX 15 UP'
    /// </summary>
		private string CreateDisplayTypeForRealSensorInstance (IDaliRealSensorInstance _realSensorInstance)
    {
      return (HelperSensorsViews.DaliRealSensorInstanceTypeAsString (_realSensorInstance));
		} // CreateDisplayTypeForRealSensorInstance ()


    /// <summary>
    /// Creates the tool tip for the type of the real sensor instance.
    /// </summary>
		private string CreateDisplayTypeToolTipForRealSensorInstance (IDaliRealSensorInstance _realSensorInstance)
    {
      return (HelperSensorsViews.DaliRealSensorInstanceTypeToolTip (_realSensorInstance));
		} // CreateDisplayTypeToolTipForRealSensorInstance ()


		private void DoReadRealSensors (TreeListView _tvRealSensors)
    {
      // Numbering starts at 1 in the manager's name order; it is assigned at load and not updated
      // later.
      uint nSensorCounter = 1;

      // Load all real sensors
      foreach (IDaliRealSensor realSensor in m_daliRealSensorManager.GetEnumerableOfDaliRealSensorsOrderByName ())
      {
				TreeListViewItem  sensorItem = CreateTreeViewItemRealSensor (nSensorCounter, realSensor);

        _tvRealSensors.Items.Add (sensorItem);
        UpdateSensorChilds (sensorItem);
        nSensorCounter++;
      }
    } // DoReadRealSensors ()


    private string GetDisplayName (IDaliBaseSensor _baseSensor)
    {
      string    sReturn = _baseSensor.Name;

      // Only real sensors can use the projected name; other sensors show their plain Name.
      if (_baseSensor is IDaliRealSensor)
      {
        sReturn = ComparableDaliRealSensor.CreateDisplayName (_baseSensor as IDaliRealSensor, UseProjectedName);
      }

      return sReturn;
    } // GetDisplayName ()


    private void UpdateSensorChilds (TreeListViewItem _tviSensor)
    {
      var treeElementTag   = _tviSensor.Tag as RealSensorsTreeElementTag;
      var daliRealSensor   = treeElementTag.Sensor as IDaliRealSensor;

      _tviSensor.Items.Clear ();

      foreach (IDaliRealSensorInstance childInstance in daliRealSensor.SensorInstances)
      {
        // Instances without a supported type are left out of the tree.
        if (!childInstance.HasSupportedType)
        {
          continue;
        }

        // create tree view item with corresponding header content and tag infos
        var tvmi = CreateTreeViewItemRealSensorInstance (childInstance);
        // add tree view item to tree view
        _tviSensor.Items.Add (tvmi);
      }

      // sort instance items AFTER ALL INSTANCES WERE ADDED!
      if (_tviSensor.Items.Count > 0)
      {
        SortTreeViewItemCollection (_tviSensor.Items);
      }
    } // UpdateSensorChilds ()


    private void SortTreeViewItemCollection (ItemCollection _itemCollection, ListSortDirection? _listSortDirection = ListSortDirection.Ascending)
    {
      // A null direction only clears the existing sort.
      _itemCollection.SortDescriptions.Clear ();
      if (_listSortDirection != null)
      {
        var sortDescription = new SortDescription ("Header", _listSortDirection.Value);
        _itemCollection.SortDescriptions.Add (sortDescription);
      }
    } // SortTreeViewItemCollection ()


    private IComparableCustomTreeViewItemObject CreateCustomTreeViewItemObject (ImageSource _imgNodeImage, string _sNodeText, bool _fIsEditableNodeText, string _sOptionalNodeText = null,
      bool _fNodeImageDoBlink = false, string _sOptionalText1 = null, string _sOptionalText2 = null, string _sOptionalText2ToolTip = null,
      Viewbox _vbOptionalViewbox = null, bool _fOptionalViewboxDoRotate = false, string _sOptionalNumber = "", IComparable _objectToCompare = null,
      object _oTag = null)
    {
      return new ComparableCustomTreeViewItemObject (_sOptionalNumber, _imgNodeImage, _fNodeImageDoBlink, _sNodeText, _fIsEditableNodeText, _sOptionalNodeText, _sOptionalText1, _sOptionalText2, _sOptionalText2ToolTip, _vbOptionalViewbox, _fOptionalViewboxDoRotate, _objectToCompare, _oTag);
    } // CreateCustomTreeViewItemObject ()


    private void UpdateBlinkStateOfAllTreeViewItems (EnumBlink _eBlink)
    {
      // update 'NodeImageDoBlink' property for all tree view items
      foreach (var child in tvRealSensors.Items)
      {
        var tvi = child as TreeListViewItem;
        UpdateBlinkStateOfTreeViewItem (tvi, _eBlink);
      }
    } // UpdateBlinkStateOfAllTreeViewItems ()


    private void UpdateBlinkStateOfSelectedTreeViewItems (EnumBlink _eBlink)
    {
      // update 'NodeImageDoBlink' property for selected tree view items
      foreach (var child in tvRealSensors.SelectedTreeViewItems)
      {
        var tvi = child as TreeListViewItem;
        UpdateBlinkStateOfTreeViewItem (tvi, _eBlink);
      }
    } // UpdateBlinkStateOfSelectedTreeViewItems ()


    private void UpdateBlinkStateOfTreeViewItem (TreeListViewItem _tvi, EnumBlink _eBlink)
    {
      if (_tvi == null)
      {
        return;
      }
      if (_tvi.Header == null)
      {
        return;
      }

      // Only sensor items blink; instance items are never changed.
      if (IsTreeViewItemTypeDaliRealSensor (_tvi))
      {
        (_tvi.Header as ICustomTreeViewItemObject).NodeImageDoBlink = (_eBlink == EnumBlink.Start ? true : false);
      }
    } // UpdateBlinkStateOfTreeViewItem ()


    private void UpdateTreeViewItem (TreeListViewItem _tvi)
    {
      if (_tvi == null)
      {
        return;
      }


      // Update project name
      UpdateTreeViewItemName (_tvi);
      // Update state
      UpdateTreeViewItemState (_tvi);
    } // UpdateTreeViewItem ()


    private void UpdateTreeViewItemName (TreeListViewItem _tvi)
    {
      // Get corresponding sensor
      var treeElementTag   = _tvi.Tag as RealSensorsTreeElementTag;
      IDaliBaseSensor baseSensor = treeElementTag.Sensor;

      string       sName = GetDisplayName (baseSensor);

      var customTreeViewItemObject = _tvi.Header as ICustomTreeViewItemObject;
      if (customTreeViewItemObject != null)
      {
        customTreeViewItemObject.NodeText = sName;
      }
    } // UpdateTreeViewItemName ()


    public void UpdateTreeViewItemOfDaliRealSensor (IDaliRealSensor _realSensor)
    {
      TreeListViewItem    tvi = GetTreeViewItemFromSensor (tvRealSensors.Items, _realSensor);
      if (tvi != null)
      {
        UpdateTreeViewItem (tvi);
      }
    } // UpdateTreeViewItemOfDaliRealSensor ()


    public void UpdateTreeViewItemOfDaliRealSensorInstance (IDaliRealSensorInstance _realSensorInstance)
    {
      TreeListViewItem    tvi = GetTreeViewItemFromSensor (tvRealSensors.Items, _realSensorInstance);
      if (tvi != null)
      {
        UpdateTreeViewItem (tvi);
      }
    } // UpdateTreeViewItemOfDaliRealSensorInstance ()


    private void UpdateTreeViewItemState (TreeListViewItem _tvi)
    {
      // Get corresponding sensor
      var treeElementTag   = _tvi.Tag as RealSensorsTreeElementTag;
      IDaliBaseSensor baseSensor = treeElementTag.Sensor;

      // A tag without a sensor is shown with the Undefined state image.
      EnumDaliSensorAssignmentState eDaliSensorAssignmentState = EnumDaliSensorAssignmentState.dasUnknown;

      if (baseSensor != null)
      {
        eDaliSensorAssignmentState = baseSensor.AssignmentState;
      }

      Viewbox    vb;
      bool       doRotate;
      vb = HelperSensorsViews.GetViewboxFromSensorStates (this, eDaliSensorAssignmentState, out doRotate);
      ChangeStateImageOfTreeViewItem (_tvi, vb, doRotate);
    } // UpdateTreeViewItemState ()


    public void UpdateTreeViewItemStateOfRealSensor (IDaliRealSensor _realSensor)
    {
      TreeListViewItem    tvi = GetTreeViewItemFromSensor (tvRealSensors.Items, _realSensor);
      if (tvi != null)
      {
        UpdateTreeViewItemState (tvi);
      }
    } // UpdateTreeViewItemStateOfRealSensor ()


    public void UpdateTreeViewItemStateOfRealSensorInstance (IDaliRealSensorInstance _realSensorInstance)
    {
      TreeListViewItem    tvi = GetTreeViewItemFromSensor (tvRealSensors.Items, _realSensorInstance);
      if (tvi != null)
      {
        UpdateTreeViewItemState (tvi);
      }
    } // UpdateTreeViewItemStateOfRealSensorInstance ()


    private void ChangeStateImageOfTreeViewItem (TreeListViewItem _tvi, Viewbox _vbNewState, bool _fDoRotate = false)
    {
      if (_tvi == null)
      {
        return;
      }

      var obj = _tvi.Header as ICustomTreeViewItemObject;
      if (obj != null)
      {
        obj.OptionalViewbox         = _vbNewState;
        obj.OptionalViewboxDoRotate = _fDoRotate;
      }
    } // ChangeStateImageOfTreeViewItem ()


    private void UpdateTreeViewSelectionStateAndExpand (TreeListView _tv, bool _fOnlyIfSelected = false)
    {
      UpdateTreeViewSelectionStateAndSetIsExpanded (_tv, (true), _fOnlyIfSelected);
    } // UpdateTreeViewSelectionStateAndExpand ()


    /// <summary>
    /// Updates the whole tree view and sets the selection state and the expanded state.
    /// </summary>
    /// <param name="_treeView">The tree view that shall be updated.</param>
    /// <param name="_fnIsExpanded">'null': no update of 'IsExpanded' / 'true': all tree view items will expanded / 'false': all tree view items will collapsed.</param>
    private void UpdateTreeViewSelectionStateAndSetIsExpanded (TreeListView _treeView, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
    {
      foreach (TreeListViewItem tvi in _treeView.Items)
      {
        UpdateTreeViewItemSelectionStateAndSetIsExpanded (tvi, _fnIsExpanded, _fOnlyIfSelected);
      }
    } // UpdateTreeViewSelectionStateAndSetIsExpanded ()


    /// <summary>
    /// Updates every tree view item and sets the selection state and the expanded state.
    /// </summary>
    /// <param name="_tvi">The tree view item that shall be updated.</param>
    /// <param name="_fnIsExpanded">The expanded state to set.</param>
    /// <param name="_fOnlyIfSelected">'true' only expand itself and parents if selected, 'false' expand itself and parents if selected and unselected.</param>
    private bool UpdateTreeViewItemSelectionStateAndSetIsExpanded (TreeListViewItem _tvi, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
    {
      bool        bRetExpanded;

      // update selection state of tree view item
      if (IsTreeViewItemTypeDaliRealSensor (_tvi))                            // only update for sensors, not instances!
      {
        bool fIsSelected = GetIsSelectedFromCorrespondigSensor (_tvi);        // use this call here ('State update pattern helper')
        _tvi.IsItemSelected = fIsSelected;
      }


      // update state of expanded
      bRetExpanded = _tvi.IsExpanded;
      if (_fnIsExpanded != null)
      {
        if (bRetExpanded != _fnIsExpanded.Value)
        {
          bRetExpanded = _fnIsExpanded.Value;     // only a value other than the current one must be set
        }
        // With _fOnlyIfSelected, an unselected item is not expanded by itself but can still expand
        // below when a child is expanded.
        if (_fnIsExpanded.Value && _fOnlyIfSelected && !_tvi.IsItemSelected)
        {
          bRetExpanded = false;                   // do not expand if treeview item is not selected
        }
      }
      // Children are processed first-level recursively; any expanded child forces this item open,
      // so an expanded node is never hidden under a collapsed parent.
      foreach (TreeListViewItem tviChild in _tvi.Items)
      {
        if (UpdateTreeViewItemSelectionStateAndSetIsExpanded (tviChild, _fnIsExpanded, _fOnlyIfSelected))
        {
          if (!bRetExpanded)
          {
            bRetExpanded = true;
          }
        }
      }
      // Expansion is set after the children, so the recursive result decides the final state.
      _tvi.IsExpanded = bRetExpanded;

      return bRetExpanded;
    } // UpdateTreeViewItemSelectionStateAndSetIsExpanded ()


    /// <summary>
    /// Handler for event 'FunctionCallIsActiveChanged'.
    /// </summary>
    private void OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged (object sender, FunctionCallIsActiveChangedEventArgs e)
    {
      // Gateway events may arrive on a worker thread; the handler re-enters itself on the UI
      // thread so the flag and tree items are only touched there.
      if (!Dispatcher.CheckAccess ())
      {
        Dispatcher.Invoke (new Action<object, FunctionCallIsActiveChangedEventArgs> (OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged), sender, e);
        return;
      }

      // Only a call that becomes active marks identifying as active here; clearing the flag is
      // left to the sequence-end handler, so a single call ending does not stop the blinking
      // state.
      if (e.FunctionType == (int)EnumGatewayFunctionType.DaliSystemDaliTest && 
          e.FunctionId == (int)EnumDaliSystemFunctionIdDaliTest.IdentifySelectedDaliRealSensors && e.IsActive)
      {
        m_fIdentifyingOfSelectedDaliRealSensorsIsActive = true;
      }
    } // OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged ()


    /// <summary>
    /// Handler for event 'FunctionSequenceIsActiveChanged'.
    /// </summary>
    private void OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged (object sender, FunctionSequenceIsActiveChangedEventArgs e)
    {
      // Same thread marshalling as the call handler: the blink reset below touches tree items and
      // must run on the UI thread.
      if (!Dispatcher.CheckAccess ())
      {
        this.Dispatcher.Invoke (new Action<object, FunctionSequenceIsActiveChangedEventArgs> (OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged), sender, e);
        return;
      }

      // Identifying ends when the whole function sequence reports inactive; then the flag is
      // cleared and every blink is stopped, whichever path started it.
      if (e.FunctionType == (int)EnumGatewayFunctionType.DaliSystemDaliTest && 
          e.FunctionId == (int)EnumDaliSystemFunctionIdDaliTest.IdentifySelectedDaliRealSensors)
      {
        bool  fIsActive = e.IsActive;
        if (!fIsActive)
        {
          m_fIdentifyingOfSelectedDaliRealSensorsIsActive = false;
        }

        // assure that all 'NodeImageDoBlink' properties are 'false'
        if (!fIsActive)
        {
          UpdateBlinkStateOfAllTreeViewItems (EnumBlink.Stop);
        }
      }
    } // OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged ()


		private void OnTvSensors_SelectedItemChanged (object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      if (!(sender is TreeListView))
      {
        return;
      }

      // set selection state in sensor item
      if (e.OldValue != null)
      {
        var tviOld = e.OldValue as TreeListViewItem;
        if (tviOld != null)
        {
          // The sensor's IsSelected copies the tree item's selection, for both the item leaving
          // selection and the one entering it.
          SetIsSelectedOfCorrespondigSensor (tviOld);     //(!) Multiple selection is not supported at the moment!
        }
      }
      if (e.NewValue != null)
      {
        var tviNew = e.NewValue as TreeListViewItem;
        if (tviNew != null)
        {
          SetIsSelectedOfCorrespondigSensor (tviNew);     //(!) Multiple selection is not supported at the moment!
        }
      }
    } // OnTvSensors_SelectedItemChanged ()


		private async void OnTvSensors_SelectionChanged (object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      var treeListView = sender as TreeListView;
      if (treeListView != null)
      {
        var tviNew = e.NewValue as TreeListViewItem;
        if (tviNew != null)
        {
          // In identify-on-selection mode every selection change restarts identifying for the new
          // selection before the event is raised.
          if (m_fIdentifySelected)
          {
            await IdentifySelectedDaliRealSensors (EnumIdentify.Start);
          }

          // fire custom event with selected tree view item
          FireEventSelectedTreeViewItemChanged (tviNew);

          // assure that focus is set to the tree view contol!
          treeListView.Focus ();
        }
      }
    } // OnTvSensors_SelectionChanged ()


    private void FireEventSelectedTreeViewItemChanged (TreeListViewItem _tvi)
    {
      // No selection event is raised while BeginUpdate calls are outstanding.
      if (IsUpdating ())
      {
        return;
      }

      var evArgs = new SelectedTreeViewItemChangedEventArgs (_tvi);

      SelectedTreeViewItemChanged?.Invoke (this, evArgs);
    } // FireEventSelectedTreeViewItemChanged ()


    private void OnCmTreeViewItem_ContextMenuClosing (object sender, ContextMenuEventArgs e)
    {
      m_cmiRealSensorIdentifyStart.Tag  = null;
      m_cmiRealSensorIdentifyStop.Tag   = null;
      m_cmiRealSensorEdit.Tag           = null;
      m_cmiRealSensorDelete.Tag         = null;
    } // OnCmTreeViewItem_ContextMenuClosing ()


    private void OnCmTreeViewItem_ContextMenuOpening (object sender, ContextMenuEventArgs e)
    {
      // The menu is kept closed while the checks below run; it is opened explicitly only at the
      // end, once every condition has passed.
      m_cmTviSensors.IsOpen = false;                        // close context menu until open request was confirmed

      var tvi = sender as TreeListViewItem;
      if (tvi == null)
      {
        e.Handled = true;
        return;
      }


      // Right-clicking an unselected item first selects it, so the menu actions, which work on the
      // selected sensors, include the item under the mouse.
      if (!tvi.IsItemSelected)
      {
        tvRealSensors.Select (tvi, false, false);
      }

      // No menu while identify-on-selection mode or a gateway call is running, so no second
      // gateway call or rename can start meanwhile.
      if (IdentifySelected)
      {
        e.Handled = true;
        return;
      }

      if (m_gatewayFunctionsDaliSystem.FunctionCallIsActive)
      {
        e.Handled = true;
        return;
      }


      IsTreeViewItemTypeDaliRealSensor (tvi);

      // no menu for sensor instance owned items
      if (IsTreeViewItemTypeDaliRealSensorInstance (tvi))
      {
        e.Handled = true;
        return;
      }


      bool    fMultipleTreeViewItemsSelected = AreMultipleTreeViewItemsSelected (tvi);

      // Each menu item gets the clicked tree item as its tag; the closing handler clears these
      // again so a stale item is never used.
      m_cmiRealSensorIdentifyStart.Tag  = tvi;
      m_cmiRealSensorIdentifyStop.Tag   = tvi;
      m_cmiRealSensorEdit.Tag           = tvi;
      m_cmiRealSensorDelete.Tag         = tvi;


      // possible reasons
      // - 1 real sensor selected
      // - multiple real sensor selected
      //
      // 'Rename' -> 1. only 1 selected node is allowed, 2. rename direct on name 
      // 
      m_cmiRealSensorIdentifyStart.IsEnabled  = !m_fIdentifyingOfSelectedDaliRealSensorsIsActive;
      m_cmiRealSensorIdentifyStart.Visibility = (m_fIdentifyingOfSelectedDaliRealSensorsIsActive ? Visibility.Collapsed : Visibility.Visible);
      m_cmiRealSensorIdentifyStop.IsEnabled   = m_fIdentifyingOfSelectedDaliRealSensorsIsActive;
      m_cmiRealSensorIdentifyStop.Visibility  = (m_fIdentifyingOfSelectedDaliRealSensorsIsActive ? Visibility.Visible : Visibility.Collapsed);
      // Rename edits a single node in place, so it is disabled when more than one sensor is
      // selected.
      m_cmiRealSensorEdit.IsEnabled           = !fMultipleTreeViewItemsSelected;
      m_cmiRealSensorEdit.Visibility          = Visibility.Visible;
      m_cmiRealSensorDelete.IsEnabled         = false;
      m_cmiRealSensorDelete.Visibility        = Visibility.Collapsed;


      m_cmTviSensors.IsOpen = true;
      // handle event so no parent control will
      // notified for event by event bubbling when this control has no event handler
      e.Handled = true;
    } // OnCmTreeViewItem_ContextMenuOpening ()


    private void OnMenuItemRealSensorIdentifyStart_Click (object sender, RoutedEventArgs e)
    {
      var mi  = sender as MenuItem;
      var tvi = mi.Tag as TreeListViewItem;
      IDaliRealSensor realSensor = GetDaliRealSensorFromTreeListViewItem (tvi);
      // The action runs only if the clicked sensor is part of the selection, because the manager
      // acts on all selected sensors, not on the clicked one.
      if (realSensor != null && realSensor.IsSelected)
      {
        // start identifying of all selected real sensors
        IdentifySelectedDaliRealSensors (EnumIdentify.Start);
      }
    } // OnMenuItemRealSensorIdentifyStart_Click ()


    private void OnMenuItemRealSensorIdentifyStop_Click (object sender, RoutedEventArgs e)
    {
      StopIdentifyingOfAllDaliRealSensorsIfIsActive ();
    } // OnMenuItemRealSensorIdentifyStop_Click ()


    private void OnMenuItemRealSensorEdit_Click (object sender, RoutedEventArgs e)
    {
      var mi  = sender as MenuItem;
      var tvi = mi.Tag as TreeListViewItem;
      var treeListViewItemObject = tvi.Header as ICustomTreeViewItemObject;
      if (treeListViewItemObject != null)
      {
        treeListViewItemObject.IsEditModeActiveNodeText = true;
      }
    } // OnMenuItemRealSensorEdit_Click ()


    private void OnMenuItemRealSensorDelete_Click (object sender, RoutedEventArgs e)
    {
      var mi  = sender as MenuItem;
      var tvi = mi.Tag as TreeListViewItem;
      IDaliRealSensor realSensor = GetDaliRealSensorFromTreeListViewItem (tvi);
      if (realSensor != null && realSensor.IsSelected)
      {
        // The manager removes only selected sensors that are not assigned; the tree is rebuilt
        // only when at least one was removed.
        int nDeleted = m_daliRealSensorManager.RemoveAllSelectedNotAssignedDaliRealSensors ();
        if (nDeleted > 0)
        {
          ReloadSensorsView ();
        }
      }
    } // OnMenuItemRealSensorDelete_Click ()


    /// <summary>
    /// Disables the whole view during the gateway call and re-enables it afterwards. For a stop,
    /// the list stays null and is passed on as null.
    /// </summary>
    private async Task<CallGatewayFunctionErrors> IdentifySelectedDaliRealSensors (EnumIdentify _eIdentify)
    {
      bool    fIgnore = false;

      EnableUiControls (fIgnore);                                               // do it for better visualistion the first time, will be updated next


      // clone collection of selected real sensors
      List<IDaliRealSensor> liSelectedDaliRealSensors = null;

      if (_eIdentify == EnumIdentify.Start)
      {
        liSelectedDaliRealSensors = new List<IDaliRealSensor> ();
        m_daliRealSensorManager.GetSelectedDaliRealSensors (ref liSelectedDaliRealSensors);
      }


      // identify selected real sensors
      CallGatewayFunctionErrors      eReturn = await m_gatewayFunctionsDaliSystem.IdentifySelectedDaliRealSensors (liSelectedDaliRealSensors, _eIdentify);


      // assure that all 'NodeImageDoBlink' properties are 'false'
      UpdateBlinkStateOfAllTreeViewItems (EnumBlink.Stop);

      if (!eReturn.HasError && _eIdentify == EnumIdentify.Start)
      {
        UpdateBlinkStateOfSelectedTreeViewItems (EnumBlink.Start);
      }


      // assure that all controls with user access will reenabled
      EnableUiControls (!fIgnore);


      return (eReturn);
    } // IdentifySelectedDaliRealSensors ()


    public async Task StartIdentifyingOfAllDaliRealSensorsIfIsActive ()
    {
      if (m_fIdentifyingOfSelectedDaliRealSensorsIsActive)
      {
        await IdentifySelectedDaliRealSensors (EnumIdentify.Start);
      }
    } // StartIdentifyingOfAllDaliRealSensorsIfIsActive ()


    public async Task StopIdentifyingOfAllDaliRealSensorsIfIsActive ()
    {
      if (m_fIdentifyingOfSelectedDaliRealSensorsIsActive)
      {
        await IdentifySelectedDaliRealSensors (EnumIdentify.Stop);
      }
    } // StopIdentifyingOfAllDaliRealSensorsIfIsActive ()


    private void EnableUiControls (bool _fIsEnabled)
    {
      IsEnabled = _fIsEnabled;
    } // EnableUiControls ()


    private static IDaliBaseSensor GetBaseSensorFromTreeViewItem (TreeViewItem _tvi)
    {
      if (_tvi == null)
      {
        return (null);
      }

      return GetBaseSensorFromTreeElementTag (_tvi.Tag as RealSensorsTreeElementTag);
    } // GetBaseSensorFromTreeViewItem ()


    private static IDaliBaseSensor GetBaseSensorFromTreeElementTag (RealSensorsTreeElementTag _tet)
    {
      if (_tet == null)
      {
        return (null);
      }

      IDaliBaseSensor ret = null;
      if (_tet.Sensor != null)
      {
        ret = _tet.Sensor;
      }
      return (ret);
    } // GetBaseSensorFromTreeElementTag ()


    private IDaliRealSensor GetSensorFromTreeViewItem (TreeViewItem _tvi)
    {
      return (GetBaseSensorFromTreeViewItem (_tvi) as IDaliRealSensor);
    } // GetSensorFromTreeViewItem ()


    private IDaliRealSensorInstance GetSensorInstanceFromTreeViewItem (TreeViewItem _tvi)
    {
      return (GetBaseSensorFromTreeViewItem (_tvi) as IDaliRealSensorInstance);
    } // GetSensorInstanceFromTreeViewItem ()


    /// <summary>
    /// Property setters cannot await, so this wrapper runs fire-and-forget; the flag is set only
    /// after the gateway call finishes.
    /// </summary>
    private async void SetIdentifySelected (bool _fIdentifySelected)
    {
      await SetIdentifySelectedAsync (_fIdentifySelected);
    } // SetIdentifySelected ()


    public async Task SetIdentifySelectedAsync (bool _fIdentifySelected)
    {
      // starting block
      if (_fIdentifySelected)
      {
        // start identifying of selected sensors 
        CallGatewayFunctionErrors     eIdentify = await IdentifySelectedDaliRealSensors (EnumIdentify.Start);
        // The flag is kept only if the start succeeded, so a failed start leaves
        // identify-on-selection off.
        m_fIdentifySelected = !eIdentify.HasError;
      }
      // closing block
      else if (!_fIdentifySelected && IdentifyingOfSelectedDaliRealSensorsIsActive && !StoppingOfIdentifySelectedIsPending)
      {
        m_fIdentifySelected = false;
        m_fStoppingOfIdentifySelectedIsPending = true;
        await StopIdentifyingOfAllDaliRealSensorsIfIsActive ();
        m_fStoppingOfIdentifySelectedIsPending = false;
      }
      // else
      // - pending or not necessary calls that caused by property from WPF framework
      else
      {
        m_fIdentifySelected = false;
      }
    } // SetIdentifySelectedAsync ()


    private void SetUseProjectedName (bool _fUseProjectedName)
    {
      m_fUseProjectedName = _fUseProjectedName;
      if (m_daliRealSensorManager != null)
      {
        m_daliRealSensorManager.UseProjectedName = _fUseProjectedName;
      }
    } // SetUseProjectedName ()


    private void FireDebugMessageEvent (DebugMessageEventArgs _eArgs)
    {
      DebugMessageEvent?.Invoke (this, _eArgs);
    } // FireDebugMessageEvent ()


    private void OnDebugMessageEvent (object sender, DebugMessageEventArgs e)
    {
      ShowDebugMsg (e.Format, e.Obj);
    } // OnDebugMessageEvent ()


    public void ShowDebugMsg (string _sFormat, params object[] _obj)
    {
    } // ShowDebugMsg ()

    #endregion [Private methods]
  } // Class RealSensorsView
} // Namespace
