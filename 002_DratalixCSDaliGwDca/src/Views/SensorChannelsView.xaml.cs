#region ================================================= NameSpaceUsing =================================================
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;
#endregion

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for SensorChannelsView.xaml (User Control for Configuration Interface GUI)
    /// </summary>
    public partial class SensorChannelsView : UserControl, IIsUpdatable, ICanFireSelectedTreeViewItemChanged
    {
        #region ================================================= PrivateEnums =================================================

        /// <summary>
        /// Private enumeration of filters sensor channel view.
        /// </summary>
        private enum EnumFilterSensorChannelsView
        {
            /// <summary>
            /// All
            /// </summary>
            All,

            /// <summary>
            /// Sensor channels
            /// </summary>
            DaliSensorChannels
        }

        #endregion

        #region ================================================= EventHandler =================================================

        /// <summary>
        /// Event method SelectedTreeViewItemChanged.
        /// </summary>
        public event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;

        /// <summary>
        /// Event for new debug messages.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion

        #region ================================================= Fields =================================================

        /// <summary>
        /// Field for thread lock.
        /// </summary>
        private static readonly object m_lockObject = new object();

        /// <summary>
        /// Field for the update counter.
        /// </summary>
        private int m_nUpdateCounter;

        /// <summary>
        /// Field for logger.
        /// </summary>
        private ILogger m_log;

        /// <summary>
        /// Field for the DaliGWDCA sensor channel manager.
        /// </summary>
        private IDaliSensorChannelManager m_daliSensorChannelManager;

        /// <summary>
        /// Field for the DaliGWDCA sensor assignment manager.
        /// </summary>
        private IDaliSensorAssignmentManager m_daliSensorAssignmentManager;

        // Field for the context-menu of tree-view-items in the tree-view
        private ContextMenu m_cmTviSensors;
        // Field for the menu-item 'Edit' of the context-menu of tree-view-items in the tree-view
        private MenuItem m_cmiItemEdit;
        // Field for the menu-item 'DeAssign' of the context-menu of tree-view-items in the tree-view
        private MenuItem m_cmiItemDeAssign;

        /// <summary>
        /// Field that controls, if use of projected name, instead of real name for sensor-channel-view.
        /// </summary>
        private bool m_fUseProjectedName;

        /// <summary>
        /// Command for deassiging a RealSensorInstance from a RealSensorInstanceContainer. 
        /// </summary>
        private ICommand m_actionDeAssignInstanceFromContainer;

        #endregion

        #region ================================================= Properties =================================================

        /// <summary>
        /// Property for Command for deassiging a RealSensorInstance from a RealSensorInstanceContainer.
        /// </summary>
        public ICommand ActionDeAssignInstanceFromContainer
        {
            get { return m_actionDeAssignInstanceFromContainer; }
        }

        /// <summary>
        /// Public property to control use of projected name instead of real name.
        /// </summary>
        public bool UseProjectedName
        {
            get
            {
                return m_fUseProjectedName;
            }
            set
            {
                SetUseProjectedName(value);
            }
        }

        #endregion

        #region ================================================= Methods =================================================

        #region ================================== Init GUI ==================================

        /// <summary>
        /// Constructor.
        /// </summary>
        public SensorChannelsView()
        {
            // InitializeComponent must run before InitControls, because InitControls looks up the
            // XAML context-menu resource and attaches handlers to the tree and combo box that only
            // exist after it.
            InitializeComponent();

            m_nUpdateCounter = 0;

            m_fUseProjectedName = false;

            // InitControls captures the context-menu items, and Init later checks that
            // m_cmiItemDeAssign was captured, so the constructor has to finish before Init is
            // called.
            InitControls();
        }

        #region ================================== IIsUpdatable ==================================

        /// <summary>
        /// Begin an update (increments the update counter).
        /// </summary>
        public void BeginUpdate()
        {
            // Updates can nest. Each BeginUpdate needs a matching EndUpdate, and the view counts
            // as updating as long as the counter is above zero.
            lock (m_lockObject)
            {
                m_nUpdateCounter++;
            }
        }

        /// <summary>
        /// Check if an update is in progress.
        /// </summary>
        /// <returns>True, if an update is in progress; otherwise false.</returns>
        public bool IsUpdating()
        {
            bool fIsUpdating = false;

            lock (m_lockObject)
            {
                fIsUpdating = m_nUpdateCounter > 0;
            }

            return fIsUpdating;
        }

        /// <summary>
        /// End an update (decrements the update counter).
        /// </summary>
        public void EndUpdate()
        {
            // The counter never goes below zero, so an EndUpdate with no matching BeginUpdate does
            // nothing.
            lock (m_lockObject)
            {
                if (m_nUpdateCounter > 0)
                {
                    m_nUpdateCounter--;
                }
            }
        }

        #endregion

        /// <summary>
        /// Init of view (NOT GUI).
        /// </summary>
        /// <param name="_log">Logger.</param>
        /// <param name="_daliSensorChannelManager">DaliGWDCA sensor channel manager.</param>
        /// <param name="_daliSensorAssignmentManager">DaliGWDCA sensor assignment manager.</param>
        /// <param name="_actionDeAssignInstanceFromContainer">Command for deassiging a RealSensorInstance from a RealSensorInstanceContainer.</param>
        public void Init(ILogger _log, IDaliSensorChannelManager _daliSensorChannelManager, IDaliSensorAssignmentManager _daliSensorAssignmentManager,
            ICommand _actionDeAssignInstanceFromContainer)
        {
            // Every dependency is checked before any field is assigned, so a failed call leaves
            // the view with no references stored from it.
            if (_log == null)
            {
                throw new ArgumentNullException( String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if (_daliSensorChannelManager == null)
            {
                throw new ArgumentNullException( String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSensorChannelManager)));
            }

            if (_daliSensorAssignmentManager == null)
            {
                throw new ArgumentNullException( String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSensorAssignmentManager)));
            }

            if (_actionDeAssignInstanceFromContainer == null)
            {
                throw new ArgumentNullException( String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_actionDeAssignInstanceFromContainer)));
            }

            // Only this one command type is accepted. Any other ICommand is rejected even if it is
            // not null.
            if(!(_actionDeAssignInstanceFromContainer is DeAssignRealSensorInstanceFromContainerCommand))
            {
                throw new ArgumentException( String.Format("Argument is not valid. ['{0}' has invalid content!]", nameof(_actionDeAssignInstanceFromContainer)));
            }

            // This guards against Init being called before InitControls has found the 'Remove
            // assignment' item in the context-menu resource.
            if (m_cmiItemDeAssign == null)
            {
                throw new InvalidOperationException( String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_cmiItemDeAssign)));
            }

            // ============= Store references =============
            m_log = _log;
            m_daliSensorChannelManager = _daliSensorChannelManager;
            m_daliSensorAssignmentManager = _daliSensorAssignmentManager;

            m_actionDeAssignInstanceFromContainer = _actionDeAssignInstanceFromContainer;
            // The 'Remove assignment' menu item calls the injected command directly and has no
            // Click handler in this class. It gets its Tag, the tree item the menu was opened on,
            // in OnCmTreeViewItem_ContextMenuOpening.
            m_cmiItemDeAssign.Command = m_actionDeAssignInstanceFromContainer;
        }

        /// <summary>
        /// Init of control elements (GUI) for every new constructor.
        /// </summary>
        private void InitControls()
        {
            // The same ContextMenu instance is shared by every tree item created later, so
            // per-item state is carried in the menu items' Tag properties and not in the menu
            // itself.
            m_cmTviSensors = this.FindResource("cmTviSensorChannels") as ContextMenu;
            foreach (Object oItem in m_cmTviSensors.Items)
            {
                MenuItem cmiItem = oItem as MenuItem;
                if (cmiItem != null)
                {
                    // Menu items are matched by their x:Name in the XAML resource. Renaming one in
                    // XAML leaves its field null here.
                    if (cmiItem.Name.Equals("cmiItemEdit"))
                    {
                        m_cmiItemEdit = cmiItem;
                        m_cmiItemEdit.Click += OnMenuItemEdit_Click;
                        continue;
                    }
                    if (cmiItem.Name.Equals("cmiItemDeAssign"))
                    {
                        m_cmiItemDeAssign = cmiItem;
                        continue;
                    }

                    // The first MenuItem with an unrecognised name stops the scan, so items placed
                    // after it in the XAML are never found.
                    break;
                }
            }


            tvSensorChannels.SelectedItemChanged += OnTvSensorChannels_SelectedItemChanged;
            tvSensorChannels.SelectionChanged += OnTvSensorChannels_SelectionChanged;

            // The combo box is filled and its SelectionChanged handler is attached last. This
            // keeps the initial selection from triggering a reload before Init has supplied the
            // logger and managers.
            InitComboBoxSensorChannels();
        }

        /// <summary>
        /// Init the content of ComboBox 'SensorChannels'.
        /// </summary>
        private void InitComboBoxSensorChannels()
        {
            List<IComboBoxImageItemObject> lstComboBoxImageItemObjects = new List<IComboBoxImageItemObject>();
            ImageSource imgVisualizerButtonImageSensorView = HelperViews.GetImageForSelectedElement();
            ImageSource imgSensorChannelView = HelperSensorsViews.GetImageForDaliSensorChannel();
            // Each item's Id is the enum value cast to int. ReloadSensorChannelsView casts it back
            // to choose the filter.
            IComboBoxImageItemObject itemAll = new ComboBoxImageItemObject((int)EnumFilterSensorChannelsView.All, imgVisualizerButtonImageSensorView, imgSensorChannelView, Properties.Resources.sAll);
            lstComboBoxImageItemObjects.Add(itemAll);

            ImageSource imgSensorChannel = HelperSensorsViews.GetImageForDaliSensorChannel();   // imgSensorChannelView
            IComboBoxImageItemObject itemSensorChannels = new ComboBoxImageItemObject((int)EnumFilterSensorChannelsView.DaliSensorChannels, imgVisualizerButtonImageSensorView, imgSensorChannel, Properties.Resources.sDaliSensorChannels);
            lstComboBoxImageItemObjects.Add(itemSensorChannels);

            // The list order must match the enum values, because the default selection below uses
            // the enum value as the list index: All = 0 is the first entry.
            cbSensorChannels.ItemsSource = lstComboBoxImageItemObjects;


            // Show "All" items in TreeView, by default
            cbSensorChannels.SelectedIndex = (int)EnumFilterSensorChannelsView.All;
            // The handler is attached after SelectedIndex is set, so the default selection does
            // not call ReloadSensorChannelsView while m_log and the managers are still null.
            cbSensorChannels.SelectionChanged += OnCbSensorChannels_SelectionChanged;
        }



        /// <summary>
        /// Hide user control sensor channels view.
        /// </summary>
        public void Hide()
        {
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Show user control sensor channels view.
        /// </summary>
        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Creates a <see cref="TreeListViewItem"/> for a <see cref="IDaliSensorChannel"/>..
        /// </summary>
        /// <param name="_sensorChannel">Element of type DaliSensorChannel.</param>
        /// <returns></returns>
        private TreeListViewItem CreateTreeViewItemSensorChannel(IDaliSensorChannel _sensorChannel)
        {
            TreeListViewItem tviItem = new TreeListViewItem();

            // The tag holds the element type and the sensor. Lookup, selection sync, context-menu
            // decisions and drag-and-drop all read the sensor back from Tag.
            SensorChannelsTreeElementTag tet = new SensorChannelsTreeElementTag(EnumSensorChannelsTreeElementType.tetDaliSensorChannel, _sensorChannel);
            string sNodeText = CreateDisplayNameForSensorChannel(_sensorChannel);
            string sNodeAddress = Convert.ToString(_sensorChannel.InstanceNumber);
            string sNodeType = CreateDisplayTypeForSensorChannel(_sensorChannel);
            string sNodeTypeToolTip = CreateDisplayTypeToolTipForSensorChannel(_sensorChannel);

            ImageSource imgSensorChannel = HelperSensorsViews.GetImageForDaliSensorChannel(_sensorChannel);
            IComparable comparableSensorChannel = new ComparableDaliSensorChannel(_sensorChannel);

            // Channels accept drop events only so they can refuse them. Their DragOver handler
            // always reports DragDropEffects.None.
            tviItem.AllowDrop = true;
            tviItem.Drop += OnTviSensorChannel_Drop;
            tviItem.DragOver += OnTviSensorChannel_DragOver;

            tviItem.Tag = tet;

            bool fDoRotate = false;
            bool fViewboxDoRotate;
            Viewbox vbSensorState = HelperSensorsViews.GetViewboxFromSensorStates(this, _sensorChannel.AssignmentState, out fViewboxDoRotate);


            // Channel names are editable in place. Edits come back through
            // OnCustomTreeViewItemObject_PropertyChanged and are forwarded to the channel manager.
            bool fIsEditableNodeText = true;

            IComparableCustomTreeViewItemObject cmtviIoSensorChannel = CreateCustomTreeViewItemObject(imgSensorChannel, sNodeText, fIsEditableNodeText, null, fDoRotate, sNodeAddress, sNodeType, sNodeTypeToolTip,
                vbSensorState, fViewboxDoRotate, string.Empty, comparableSensorChannel, _sensorChannel);
            // This subscription is how an in-place rename reaches the manager. Without it, edited
            // names would change only on screen.
            cmtviIoSensorChannel.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;
            tviItem.Header = cmtviIoSensorChannel;

            tviItem.ContextMenu = m_cmTviSensors;
            tviItem.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tviItem.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tviItem;
        }

        /// <summary>
        /// Creates a <see cref="TreeListViewItem"/> for a <see cref="IDaliRealSensorInstanceContainer"/>..
        /// </summary>
        /// <param name="_realSensorInstanceContainer">Element of type DaliRealSensorInstanceContainer.</param>
        /// <returns></returns>
        private TreeListViewItem CreateTreeViewItemRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
        {
            // A null container gives a null item. UpdateSensorChannelChilds adds the result
            // without checking it.
            if (_realSensorInstanceContainer == null)
            {
                return null;
            }

            TreeListViewItem tviItem = new TreeListViewItem();

            SensorChannelsTreeElementTag tet = new SensorChannelsTreeElementTag(EnumSensorChannelsTreeElementType.tetDaliRealSensorInstanceContainer, _realSensorInstanceContainer);
            tviItem.Tag = tet;

            ImageSource imgDaliRealSensorInstanceContainer = HelperSensorsViews.GetImageForDaliRealSensorInstanceContainer(_realSensorInstanceContainer);
            // Instance slot names are read-only. Only channels can be renamed.
            bool fIsEditableNodeText = false;
            string sNodeText = CreateDisplayNameForRealSensorInstanceContainer(_realSensorInstanceContainer);
            string sNodeAddress = CreateDisplayAddressForRealSensorInstanceContainer(_realSensorInstanceContainer);
            string sNodeType = CreateDisplayTypeForRealSensorInstanceContainer(_realSensorInstanceContainer);
            string sNodeTypeToolTip = CreateDisplayTypeToolTipForRealSensorInstanceContainer(_realSensorInstanceContainer);

            bool fViewboxDoRotate;
            Viewbox vbSensorState = HelperSensorsViews.GetViewboxFromSensorStates(this, _realSensorInstanceContainer.AssignmentState, out fViewboxDoRotate);
            // The comparable object takes UseProjectedName at creation time, so changing
            // UseProjectedName affects sorting only after the view is reloaded.
            ComparableDaliRealSensorInstanceContainer comparableInstanceContainer = new ComparableDaliRealSensorInstanceContainer(_realSensorInstanceContainer, UseProjectedName);

            bool fDoRotate = false;
            string _sOptionalNodeText = string.Empty;
            IComparableCustomTreeViewItemObject cmtviIoRealSensorInstanceContainer = CreateCustomTreeViewItemObject(
                imgDaliRealSensorInstanceContainer, sNodeText, fIsEditableNodeText, null, fDoRotate, sNodeAddress, sNodeType, sNodeTypeToolTip,
                vbSensorState, fViewboxDoRotate, _sOptionalNodeText, comparableInstanceContainer , _realSensorInstanceContainer);
            cmtviIoRealSensorInstanceContainer.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;
            tviItem.Header = cmtviIoRealSensorInstanceContainer;


            // Instance slots are the only drop targets. Whether a drop is accepted is decided per
            // drag in OnTviRealSensorInstanceContainer_DragOver.
            tviItem.AllowDrop = true;
            tviItem.Drop += OnTviRealSensorInstanceContainer_Drop;
            tviItem.DragOver += OnTviRealSensorInstanceContainer_DragOver;

            tviItem.ContextMenu = m_cmTviSensors;
            tviItem.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tviItem.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tviItem;
        }

        #endregion

        #region ================================== Event handling of custom controls ==================================

        /// <summary>
        /// EventHCustomTreeViewItemObject.PropertyChanged.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCustomTreeViewItemObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ICustomTreeViewItemObject cmtviIoSensorChannel = sender as ICustomTreeViewItemObject;
            // Only changes to NodeText are handled. Other header properties raise this event too
            // and are ignored.
            if (e.PropertyName == "NodeText")
            {
                IDaliSensorChannel sensorChannel = cmtviIoSensorChannel.Tag as IDaliSensorChannel;
                // Instance slots share this handler, but their Tag is not a channel, so they fall
                // through here.
                if (sensorChannel != null)
                {
                    string sCatchedName = cmtviIoSensorChannel.NodeText;

                    // The manager may change or reject the requested name. The returned name is
                    // the one that counts.
                    string sManagerIgnoredName = m_daliSensorChannelManager.RenameDaliSensorChannel(sensorChannel, sCatchedName);
                    // The header is written back only when the name differs. Writing it raises
                    // PropertyChanged again, and that second call returns the same name, so no
                    // further write happens and the loop ends.
                    if (sManagerIgnoredName != sCatchedName)
                    {
                        cmtviIoSensorChannel.NodeText = sManagerIgnoredName;
                    }
                }
            }
        }

        #endregion

        #region ================================== Event handling drag and drop ==================================

        // ===============================================================================

        /// <summary>
        /// EventHandler DragOver for SensorChannelTreeElement (Not allowed).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTviSensorChannel_DragOver(object sender, DragEventArgs e)
        {
            // The event is forwarded to the UserControl's own handler before the item-level result
            // is set.
            base.OnDragOver(e);

            // Mark this as not allow
            e.Effects = DragDropEffects.None;

            // Marked as handled so the DragOver event does not bubble to a parent item, such as a
            // slot's channel, and override the None effect.
            e.Handled = true;
        }

        /// <summary>
        /// EventHandler Drop for SensorChannelTreeElement (Not allowed).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTviSensorChannel_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            // A drop on a channel changes nothing. It is only marked handled so it does not bubble
            // to parent elements.
            e.Handled = true;
        }

        // ===============================================================================

        /// <summary>
        /// EventHandler DragOver for RealSensorInstanceContainerTreeElement (Allowed).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTviRealSensorInstanceContainer_DragOver(object sender, DragEventArgs e)
        {
            base.OnDragOver(e);

            // Mark this as not allow
            e.Effects = DragDropEffects.None;

            // Copy is allowed only when the payload is AssignSensorInstanceData with a real sensor
            // instance and the assignment manager agrees this slot can take it. Every other drag
            // stays at None.
            if (e.Data.GetDataPresent(typeof(AssignSensorInstanceData)))
            {
                AssignSensorInstanceData assignSensorInstanceData = e.Data.GetData(typeof(AssignSensorInstanceData)) as AssignSensorInstanceData;
                if (assignSensorInstanceData != null)
                {
                    if (assignSensorInstanceData.RealSensorInstanceToAssign != null)
                    {
                        IDaliRealSensorInstance realSensorInstanceToAssign = assignSensorInstanceData.RealSensorInstanceToAssign;
                        // The target is taken from the sender's Tag. It is null if the sender is
                        // not a slot item, and the manager's CanAssignSensorInstance then decides
                        // what a null target means.
                        IDaliRealSensorInstanceContainer realSensorInstanceContainerTarget = GetDaliRealSensorInstanceContainerFromTreeViewItem(sender as TreeListViewItem);
                        if (m_daliSensorAssignmentManager.CanAssignSensorInstance(realSensorInstanceContainerTarget, realSensorInstanceToAssign))
                        {
                            // Allow only for this data
                            e.Effects = DragDropEffects.Copy;
                        }
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// EventHandler Drop for RealSensorInstanceContainerTreeElement (Allowed).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTviRealSensorInstanceContainer_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            // The drop is gated on the effect already set on the event arguments. The payload and
            // target are read again below, but CanAssignSensorInstance is not checked a second
            // time here.
            if (e.Effects != DragDropEffects.None)
            {
                if (e.Data.GetDataPresent(typeof(AssignSensorInstanceData)))
                {
                    AssignSensorInstanceData assignSensorInstanceData = e.Data.GetData(typeof(AssignSensorInstanceData)) as AssignSensorInstanceData;
                    if (assignSensorInstanceData != null)
                    {
                        if (assignSensorInstanceData.RealSensorInstanceToAssign != null)
                        {
                            IDaliRealSensorInstance realSensorInstanceToAssign = assignSensorInstanceData.RealSensorInstanceToAssign;
                            IDaliRealSensorInstanceContainer realSensorInstanceContainerTarget = GetDaliRealSensorInstanceContainerFromTreeViewItem(sender as TreeListViewItem);
                            // Only the model is changed here. The tree item is refreshed later,
                            // through UpdateTreeViewItemOfDaliBaseSensor or
                            // UpdateDaliRealSensorInstanceContainerForDaliRealSensorInstance, or
                            // by a full reload.
                            m_daliSensorAssignmentManager.AssignRealSensorInstanceToContainer(realSensorInstanceContainerTarget, realSensorInstanceToAssign);
                        }
                    }
                }
            }

            e.Handled = true;
        }

        #endregion

        #region ================================== Event handling tree-view ==================================

        /// <summary>
        /// Get the corresponding <see cref="TreeListViewItem"/> from <see cref="IDaliBaseSensor"/>.
        /// </summary>
        /// <param name="_items"></param>
        /// <param name="_baseSensor"></param>
        /// <returns></returns>
        private TreeListViewItem GetTreeViewItemFromSensor(ItemCollection _items, IDaliBaseSensor _baseSensor)
        {
            TreeListViewItem tviCorrespondigItem = null;
            // This is a depth-first search that matches on sensor ID and not on reference, so a
            // new sensor object with the same ID still finds its tree item. The first match in
            // tree order wins.
            foreach (TreeListViewItem item in _items)
            {
                SensorChannelsTreeElementTag tet = item.Tag as SensorChannelsTreeElementTag;

                if (tet != null)
                {
                    if (tet.Sensor != null)
                    {
                        if (tet.Sensor.ID == _baseSensor.ID)
                        {
                            return item;
                        }
                    }
                }

                // Children are searched when the item's own tag does not match, so both channels
                // and their slots can be found.
                tviCorrespondigItem = GetTreeViewItemFromSensor(item.Items, _baseSensor);
                if (tviCorrespondigItem != null)
                {
                    break;
                }
            }

            return tviCorrespondigItem;

        }

        /// <summary>
        /// Get state of 'IsSelected' from the corresponding <see cref="IDaliBaseSensor"/> object.
        /// </summary>
        /// <param name="_tvi"></param>
        /// <returns></returns>
        private bool GetIsSelectedFromCorrespondigSensor(TreeListViewItem _tvi)
        {
            bool fIsSelected = false;

            if (_tvi != null)
            {
                SensorChannelsTreeElementTag tet = _tvi.Tag as SensorChannelsTreeElementTag;
                if (tet != null)
                {
                    if (tet.Sensor != null)
                    {
                        fIsSelected = tet.Sensor.IsSelected;
                    }
                }
            }

            return fIsSelected;
        }

        /// <summary>
        /// Set the corresponding <see cref="IDaliBaseSensor"/> state of 'IsSelected' from the <see cref="TreeListViewItem"/>.
        /// </summary>
        /// <param name="_tvi"></param>
        private void SetIsSelectedOfCorrespondigSensor(TreeListViewItem _tvi)
        {
            if (_tvi == null)
                return;

            SensorChannelsTreeElementTag tet = _tvi.Tag as SensorChannelsTreeElementTag;
            if (tet != null)
            {
                if (tet.Sensor != null)
                {
                    // The model's IsSelected mirrors the tree item. ReloadSensorChannelsView
                    // rebuilds the tree and uses this flag to restore the selection.
                    tet.Sensor.IsSelected = _tvi.IsItemSelected;
                }
            }

        }

        /// <summary>
        /// Get the parent <see cref="TreeListViewItem"/> from <see cref="TreeListViewItem"/>.
        /// </summary>
        /// <param name="_tvi">TreeListViewItem.</param>
        /// <returns></returns>
        private TreeListViewItem GetParentOfTreeListViewItem(TreeListViewItem _tvi)
        {
            TreeListViewItem tviParent = null;
            if (_tvi.Parent != null)
            {
                tviParent = GetTreeViewItem(_tvi.Parent);
            }

            return tviParent;
        }

        /// <summary>
        /// Get <see cref="TreeListViewItem"/> from <see cref="DependencyObject"/>.
        /// </summary>
        /// <param name="_sender">DependencyObject.</param>
        /// <returns></returns>
        private static TreeListViewItem GetTreeViewItem(DependencyObject _sender)
        {
            // This walks up the visual tree until it reaches a TreeViewItem. The cast below
            // returns null if that item is a plain TreeViewItem and not a TreeListViewItem.
            while ((_sender != null) && !(_sender is TreeViewItem))
            {
                _sender = VisualTreeHelper.GetParent(_sender);
            }

            return _sender as TreeListViewItem;
        }

        /// <summary>
        /// Check if <see cref="TreeListViewItem"/> is dali base sensor <see cref="IDaliBaseSensor"/>.
        /// </summary>
        /// <param name="_tvi"></param>
        /// <returns></returns>
        private static bool IsTreeViewItemTypeOfDaliBaseSensor(TreeListViewItem _tvi)
        {
            bool res = false;

            IDaliBaseSensor sensor = GetBaseSensorFromTreeViewItem(_tvi);
            if (sensor != null)
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Check if <see cref="TreeListViewItem"/> is dali real sensor instance container <see cref="IDaliRealSensorInstanceContainer"/>.
        /// </summary>
        /// <param name="_tvi"></param>
        /// <returns></returns>
        private static bool IsTreeViewItemTypeOfDaliRealSensorInstanceContainer(TreeListViewItem _tvi)
        {
            bool res = false;

            IDaliBaseSensor sensor = GetBaseSensorFromTreeViewItem(_tvi);
            if (sensor != null)
            {
                res = (sensor is IDaliRealSensorInstanceContainer);
            }

            return res;
        }

        /// <summary>
        /// Check if <see cref="TreeListViewItem"/> is dali sensor channel <see cref="IDaliSensorChannel"/>.
        /// </summary>
        /// <param name="_tvi"></param>
        /// <returns></returns>
        private static bool IsTreeViewItemTypeOfDaliSensorChannel(TreeListViewItem _tvi)
        {
            bool res = false;

            IDaliBaseSensor sensor = GetBaseSensorFromTreeViewItem(_tvi);
            if (sensor != null)
            {
                res = (sensor is IDaliSensorChannel);
            }

            return res;
        }

        /// <summary>
        /// Reload / refresh sensor channels view.
        /// </summary>       
        public void ReloadSensorChannelsView()
        {
            // Items are rebuilt from scratch on every reload. Expansion state is not kept;
            // UpdateTreeViewSelectionStateAndExpand sets it again below.
            if (tvSensorChannels.HasItems == true)
            {
                tvSensorChannels.Items.Clear();
            }

            // This throws if the combo box has no selection or holds an item of another type. The
            // filter id is the int that InitComboBoxSensorChannels stored.
            EnumFilterSensorChannelsView eFilterSensorChannelsView = (EnumFilterSensorChannelsView)(cbSensorChannels.SelectedItem as ComboBoxImageItemObject).Id;
            switch (eFilterSensorChannelsView)
            {
                case EnumFilterSensorChannelsView.All:
                    DoReadAllItems(tvSensorChannels);
                    break;
                case EnumFilterSensorChannelsView.DaliSensorChannels:
                    DoReadSensorChannels(tvSensorChannels);
                    break;
                default:
                    // Should normaly not occur !!!!!!
                    DoReadAllItems(tvSensorChannels);
                    break;
            }

            // Selection flags are restored and items expanded only after all items have been
            // added, because the model IsSelected flags drive which items get selected.
            UpdateTreeViewSelectionStateAndExpand(tvSensorChannels);

            // Refresh all columns (apply MaxWidth and MinWidth at loading)
            tvSensorChannels.RefreshColumnsWidth();
        }

        /// <summary>
        /// Read all sensor channels items in tree view item.
        /// </summary>
        /// <param name="_tvSensorChannels">(In)Param: tree view item. The tree view item where to add sensor channel items.</param>
        /// <param name="_fResetFlagIsSelected">(In)Param: reset 'IsSelected' flag. By default the selected state flags are reset.</param>
        private void DoReadSensorChannels(TreeListView _tvSensorChannels, bool _fResetFlagIsSelected = true)
        {
            // The 'DaliSensorChannels' filter clears all selection flags before building the tree.
            // The 'All' filter keeps them so the earlier selection can be restored.
            if(_fResetFlagIsSelected == true)
            {
                ResetFlagIsSelectedFromSensorChannels();
            }

            // With no sensors at all, the tree stays empty.
            if (m_daliSensorChannelManager.HasDaliBaseSensor() == true)
            {
                foreach (IDaliSensorChannel sensorChannel in m_daliSensorChannelManager.GetEnumerableOfDaliSensorChannels())
                {
                    TreeListViewItem tviSensorChannel = CreateTreeViewItemSensorChannel(sensorChannel);
                    _tvSensorChannels.Items.Add(tviSensorChannel);

                    // Children are built after the channel item has been added to the tree.
                    UpdateSensorChannelChilds(tviSensorChannel);
                }
            }
        }

        /// <summary>
        /// Update child items of sensor channel.
        /// </summary>
        /// <param name="_tviSensorChannel"></param>
        private void UpdateSensorChannelChilds(TreeListViewItem _tviSensorChannel)
        {
            // This assumes the tag holds a channel. Calling it for a slot item would throw,
            // because the cast result is null.
            IDaliSensorChannel sensorChannel = (_tviSensorChannel.Tag as SensorChannelsTreeElementTag).Sensor as IDaliSensorChannel;

            _tviSensorChannel.Items.Clear();
            foreach (IDaliRealSensorInstanceContainer sensorInstanceContainer in sensorChannel.SensorInstanceContainers)
            {
                TreeListViewItem tviRealSensorInstanceContainer = CreateTreeViewItemRealSensorInstanceContainer(sensorInstanceContainer);
                _tviSensorChannel.Items.Add(tviRealSensorInstanceContainer);
            }


            // Slots are sorted by their header. Sorting uses the IComparable objects passed into
            // the header objects.
            if (_tviSensorChannel.Items.Count > 0)
            {
                SortTreeViewItemCollection(_tviSensorChannel.Items);
            }
        }

        /// <summary>
        /// Read all items in tree view item.
        /// </summary>
        /// <param name="_tvSensorChannels">(In)Param: tree view item. The tree view item where to add items.</param>
        private void DoReadAllItems(TreeListView _tvSensorChannels)
        {
            // This must stay false. Resetting here would clear the selection that
            // UpdateTreeViewSelectionStateAndExpand restores from the same flags after reading.
            bool fResetFlagIsSelected = false;      // We must not reset because restore this flags at the end of procedure!
            DoReadSensorChannels(_tvSensorChannels, fResetFlagIsSelected);
        }


        /// <summary>
        /// Reset flag 'IsSelected' from dali sensor channels.
        /// </summary>
        private void ResetFlagIsSelectedFromSensorChannels()
        {
            foreach (IDaliSensorChannel sensorChannel in m_daliSensorChannelManager.GetEnumerableOfDaliSensorChannels())
            {
                sensorChannel.IsSelected = false;

                ResetFlagIsSelectedFromSensorChannelChilds(sensorChannel);
            }
        }

        /// <summary>
        /// Reset flag 'IsSelected' from dali sensor channel childs.
        /// </summary>
        /// <param name="_daliSensorChannel"></param>
        private void ResetFlagIsSelectedFromSensorChannelChilds(IDaliSensorChannel _daliSensorChannel)
        {
            // Only the channel and its direct instance slots are reset. No deeper levels are built
            // in this view.
            foreach (IDaliRealSensorInstanceContainer sensorInstanceContainer in _daliSensorChannel.SensorInstanceContainers)
            {
                sensorInstanceContainer.IsSelected = false;
            }
        }

        /// <summary>
        /// Create address for item in tree view.
        /// </summary>
        /// <param name="_baseSensor"></param>
        /// <returns></returns>
        private string CreateDisplayAddressForBaseSensor(IDaliBaseSensor _baseSensor)
        {
            // "-" is shown for sensors that are neither a channel nor a slot.
            string strRes = "-";

            if (_baseSensor is IDaliSensorChannel)
            {
                // For a channel, the address is its instance number, which matches the column text
                // set in CreateTreeViewItemSensorChannel.
                strRes = Convert.ToString((_baseSensor as IDaliSensorChannel).InstanceNumber);
            }
            else if (_baseSensor is IDaliRealSensorInstanceContainer)
            {
                IDaliRealSensorInstanceContainer sensorInstance = _baseSensor as IDaliRealSensorInstanceContainer;
                strRes = CreateDisplayAddressForRealSensorInstanceContainer(sensorInstance);
            }

            return strRes;
        }

        /// <summary>
        /// Create address for item occord to dali real snsor instance container in tree view.
        /// </summary>
        /// <param name="_realSensorInstanceContainer"></param>
        /// <returns></returns>
        private string CreateDisplayAddressForRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
        {
            return HelperSensorsViews.DaliRealSensorInstanceContainerAddress(_realSensorInstanceContainer);
        }

        /// <summary>
        /// Create name for item in tree view.
        /// </summary>
        /// <param name="_baseSensor"></param>
        /// <returns></returns>
        private string CreateDisplayNameForBaseSensor(IDaliBaseSensor _baseSensor)
        {
            // The sensor's raw Name is used only for types other than channel and slot.
            string strRes = _baseSensor.Name;

            if (_baseSensor is IDaliSensorChannel)
            {
                IDaliSensorChannel sensorChannel = _baseSensor as IDaliSensorChannel;
                strRes = CreateDisplayNameForSensorChannel(sensorChannel);
            }
            else if (_baseSensor is IDaliRealSensorInstanceContainer)
            {
                IDaliRealSensorInstanceContainer sensorInstanceContainer = _baseSensor as IDaliRealSensorInstanceContainer;
                strRes = CreateDisplayNameForRealSensorInstanceContainer(sensorInstanceContainer);
            }

            return strRes;
        }

        /// <summary>
        /// Create name for item occord to dali real snsor instance container in tree view.
        /// </summary>
        /// <param name="_realSensorInstanceContainer"></param>
        /// <returns></returns>
        private string CreateDisplayNameForRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
        {
            // The name uses the same formatting as the slot's sort key, so the displayed text and
            // the sort order stay consistent.
            return ComparableDaliRealSensorInstanceContainer.CreateDisplayName(_realSensorInstanceContainer, UseProjectedName);
        }

        /// <summary>
        /// Create name for item occord to dali sensor channel in tree view.
        /// </summary>
        /// <param name="_sensorChannel"></param>
        /// <returns></returns>
        private string CreateDisplayNameForSensorChannel(IDaliSensorChannel _sensorChannel)
        {
            return ComparableDaliSensorChannel.GetNameFromDaliSensorChannel(_sensorChannel);
        }

        /// <summary>
        /// Create type for item occord to dali real snsor instance container in tree view.
        /// </summary>
        /// <param name="_realSensorInstanceContainer"></param>
        /// <returns></returns>
        private string CreateDisplayTypeForRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
        {
            return HelperSensorsViews.DaliRealSensorInstanceContainerTypeAsString(_realSensorInstanceContainer);
        }

        /// <summary>
        /// Create type tool tip for item occord to dali real snsor instance container in tree view.
        /// </summary>
        /// <param name="_realSensorInstanceContainer"></param>
        /// <returns></returns>
        private string CreateDisplayTypeToolTipForRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
        {
            // For an unassigned slot, the tooltip describes the slot's own type and
            // sub-information. Once the slot is assigned, it describes the assigned instance
            // instead.
            string strRes = HelperSensorsViews.DaliRealSensorInstanceTypeAndSubInfoToolTip(_realSensorInstanceContainer.Type, _realSensorInstanceContainer.SubInformation);

            if(_realSensorInstanceContainer.IsAssigned == true)
            {
                strRes = HelperSensorsViews.DaliRealSensorInstanceTypeToolTip(_realSensorInstanceContainer.AssignedSensorInstance);
            }

            return strRes;
        }

        /// <summary>
        /// Create type for item occord to dali sensor channel in tree view.
        /// </summary>
        /// <param name="_daliSensorChannel"></param>
        /// <returns></returns>
        private string CreateDisplayTypeForSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            return HelperSensorsViews.DaliSensorChannelTypeAsString(_daliSensorChannel);
        }

        /// <summary>
        /// Create type tool tip for item occord to dali sensor channel in tree view.
        /// </summary>
        /// <param name="_daliSensorChannel"></param>
        /// <returns></returns>
        private string CreateDisplayTypeToolTipForSensorChannel(IDaliSensorChannel _daliSensorChannel)
        {
            return HelperSensorsViews.DaliSensorChannelTypeToolTip(_daliSensorChannel);
        }

        /// <summary>
        /// Sort items in <see cref="ItemCollection"/>.
        /// </summary>
        /// <param name="_itemCollection">A collection of <see cref="ItemCollection"/>. (TreeView or TreeViewItem)</param>
        /// <param name="_listSortDirection">({Ascending | <see cref="ListSortDirection.Ascending"/>}, Descending, NotSorting) Default value <see cref="ListSortDirection.Ascending"/> from <paramref name="_itemCollection"/></param>
        private void SortTreeViewItemCollection(ItemCollection _itemCollection, ListSortDirection? _listSortDirection = ListSortDirection.Ascending)
        {
            // Sort incoming tree view collection items
            _itemCollection.SortDescriptions.Clear();

            if (_listSortDirection.HasValue == true)
            {
                // Use the given sort description
                SortDescription sortDescription = new SortDescription("Header", _listSortDirection.Value);
                _itemCollection.SortDescriptions.Add(sortDescription);
            }
        }

        /// <summary>
        /// Creates the custom tree view item object.
        /// </summary>
        /// <param name="_imgNodeImage">The _img node image.</param>
        /// <param name="_sNodeText">The node text.</param>
        /// <param name="_fIsEditableNodeText">if set to <c>true</c> [editable node text].</param>
        /// <param name="_sOptionalNodeText">The optional node text.</param>
        /// <param name="_fNodeImageDoBlink">if set to <c>true</c> [node image do blink].</param>
        /// <param name="_sOptionalText1">The optional text1.</param>
        /// <param name="_sOptionalText2">The optional text2.</param>
        /// <param name="_sOptionalText2ToolTip"></param>
        /// <param name="_vbOptionalViewbox">The optional view box.</param>
        /// <param name="_fOptionalViewboxDoRotate">if set to <c>true</c> [optional view box do rotate].</param>
        /// <param name="_sOptionalNumber">The optional number.</param>
        /// <param name="_objectToCompare"></param>
        /// <param name="_oTag">The _o tag.</param>
        /// <returns></returns>
        private IComparableCustomTreeViewItemObject CreateCustomTreeViewItemObject(
            ImageSource _imgNodeImage, string _sNodeText, bool _fIsEditableNodeText,
            string _sOptionalNodeText = null, bool _fNodeImageDoBlink = false,
            string _sOptionalText1 = null, string _sOptionalText2 = null, string _sOptionalText2ToolTip = null,
            Viewbox _vbOptionalViewbox = null, bool _fOptionalViewboxDoRotate = false,
            string _sOptionalNumber = "",
            IComparable _objectToCompare = null,
            object _oTag = null)
        {
            ComparableCustomTreeViewItemObject customTreeViewItemObject = null;
            // The argument order differs from this method's parameter order: the number comes
            // first and the comparable object and tag come last.
            customTreeViewItemObject =
                new ComparableCustomTreeViewItemObject(
                       _sOptionalNumber,
                       _imgNodeImage, _fNodeImageDoBlink,
                       _sNodeText,
                       _fIsEditableNodeText,
                       _sOptionalNodeText,
                       _sOptionalText1,
                       _sOptionalText2,
                       _sOptionalText2ToolTip,
                       _vbOptionalViewbox,
                       _fOptionalViewboxDoRotate,
                       _objectToCompare,
                       _oTag);

            return customTreeViewItemObject;
        }

        /// <summary>
        /// Update tree view item of dali real sensor instance container for dali real sensor instance in tree view.
        /// </summary>
        /// <param name="_realSensorInstance">(In)Param: dali real sensor instance object. The dali real sensor instance object where to update.</param>
        public void UpdateDaliRealSensorInstanceContainerForDaliRealSensorInstance(IDaliRealSensorInstance _realSensorInstance)
        {
            // A sensor instance with no slot assigned leaves the tree unchanged.
            IDaliRealSensorInstanceContainer realSensorInstanceContainer = _realSensorInstance.AssignedSensorInstanceContainer;
            if (realSensorInstanceContainer != null)
            {
                UpdateTreeViewItemOfDaliBaseSensor(realSensorInstanceContainer);
            }
        }

        /// <summary>
        /// Updates the tree view item.
        /// </summary>
        /// <param name="_tvi">The _tvi.</param>
        private void UpdateTreeViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
                return;

            // Only the name, the address and the state image are refreshed. The type text, tooltip
            // and node image keep the values from when the item was created.
            UpdateTreeViewItemName(_tvi);
            UpdateTreeViewItemAddress(_tvi);
            UpdateTreeViewItemState(_tvi);
        }

        /// <summary>
        /// Updates the address of the tree view item.
        /// </summary>
        /// <param name="_tvi">The _tvi.</param>
        private void UpdateTreeViewItemAddress(TreeListViewItem _tvi)
        {
            // Update address
            IDaliBaseSensor sensor = (_tvi.Tag as SensorChannelsTreeElementTag).Sensor;
            string sAddress = CreateDisplayAddressForBaseSensor(sensor);
            ICustomTreeViewItemObject ctvio = _tvi.Header as ICustomTreeViewItemObject;
            if (ctvio != null)
            {
                ctvio.OptionalText1 = sAddress;
            }
        }
        /// <summary>
        /// Updates the name of the tree view item.
        /// </summary>
        /// <param name="_tvi">The _tvi.</param>
        private void UpdateTreeViewItemName(TreeListViewItem _tvi)
        {
            // Update name
            IDaliBaseSensor sensor = (_tvi.Tag as SensorChannelsTreeElementTag).Sensor;
            string sName = CreateDisplayNameForBaseSensor(sensor);
            ICustomTreeViewItemObject ctvio = _tvi.Header as ICustomTreeViewItemObject;
            if (ctvio != null)
            {
                // Writing NodeText raises PropertyChanged. For a channel this sends the current
                // name back through RenameDaliSensorChannel.
                ctvio.NodeText = sName;
            }
        }

        /// <summary>
        /// Update <see cref="TreeListViewItem"/> of <see cref="IDaliBaseSensor"/> item in tree view.
        /// </summary>
        /// <param name="_baseSensor">(In)Param: Base dali sensor <see cref="IDaliBaseSensor"/>. The item where to update.</param>
        public void UpdateTreeViewItemOfDaliBaseSensor(IDaliBaseSensor _baseSensor)
        {
            // Items that are not currently in the tree, for example because of the filter or
            // before the first load, are skipped silently.
            TreeListViewItem tviItemToUpdate = GetTreeViewItemFromSensor(tvSensorChannels.Items, _baseSensor);
            if (tviItemToUpdate != null)
            {
                UpdateTreeViewItem(tviItemToUpdate);
            }
        }

        #region --------- Helper ---------

        /// <summary>
        /// Updates the state of the tree view item.
        /// </summary>
        /// <param name="_tvi">The _tvi.</param>
        private void UpdateTreeViewItemState(TreeListViewItem _tvi)
        {
            IDaliBaseSensor sensor = (_tvi.Tag as SensorChannelsTreeElementTag).Sensor;
            // A tag without a sensor is shown in the UnKnown assignment state.
            EnumDaliSensorAssignmentState sensorAssignmentState = sensor != null ? sensor.AssignmentState : EnumDaliSensorAssignmentState.dasUnknown;

            Viewbox vboxViewbox;

            bool fDoRotate;
            vboxViewbox = HelperSensorsViews.GetViewboxFromSensorStates(this, sensorAssignmentState, out fDoRotate);

            ChangeStateImageOfTreeViewItem(_tvi, vboxViewbox, fDoRotate);
        }

        /// <summary>
        /// Change the state image of the tree view item (sensor channel or sensor instance container).
        /// </summary>
        /// <param name="_tvi">The tree view item whose state has to be changed</param>
        /// <param name="_vbNewState">The new state.</param>
        /// <param name="_fDoRotate">Flag whether to rotate or not.</param>
        private void ChangeStateImageOfTreeViewItem
            (TreeListViewItem _tvi, Viewbox _vbNewState, bool _fDoRotate = false)
        {
            if (_tvi == null)
                return;

            ICustomTreeViewItemObject ctvio = _tvi.Header as ICustomTreeViewItemObject;

            if (ctvio != null)
            {
                ctvio.OptionalViewbox = _vbNewState;
                ctvio.OptionalViewboxDoRotate = _fDoRotate;
            }
        }

        /// <summary>
        /// to change image.
        /// </summary>
        /// <param name="_tvi">The _tvi.</param>
        /// <param name="_newImage">The _new image.</param>
        private void ChangeImageOfTreeViewItem(TreeListViewItem _tvi, ImageSource _newImage)
        {
            if (_tvi == null)
                return;

            ICustomTreeViewItemObject ctvio = _tvi.Header as ICustomTreeViewItemObject;

            if (ctvio != null)
            {
                ctvio.NodeImage = _newImage;
            }
        }

        /// <summary>
        /// Update the tree view selection state of items.
        /// </summary>
        /// <param name="_tv">(In)Param: TreeView where to update selection state.</param>
        private void UpdateTreeViewSelectionState(TreeListView _tv)
        {
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, null);
        }

        /// <summary>
        /// Update the tree view selection state of items and also expand the items.
        /// </summary>
        /// <param name="_tv">(In)Param: TreeView where to update selection state and expand.</param>
        /// <param name="_fOnlyIfSelected">True, update only the selected items; otherwise false.</param>
        private void UpdateTreeViewSelectionStateAndExpand(TreeListView _tv, bool _fOnlyIfSelected = false)
        {
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, true, _fOnlyIfSelected);
        }

        /// <summary>
        /// Update the tree view selection state of items and also and set the 'IsExpanded' of the items.
        /// </summary>
        /// <param name="_treeView">(In)Param: TreeView where to update selection state and set 'IsExpanded'.</param>
        /// <param name="_fnIsExpanded">(In)Param: (true | false | null (default)). Set 'IsExpanded' to true or false is the default value 'null' or 'true' or 'false'?.</param>
        /// <param name="_fOnlyIfSelected">(In)Param: True, update only if selected items are selected; otherwise false.
        ///             Update status 'IsExpanded' only once, if an item on curernt stage or has parent or child item status,
        ///             is collapsed. The default value is false.
        ///             This parameter add an exception on updateing the childs of not 'IsSelected' items.
        ///             Default value 'false'. (Only if you set <paramref name="_fnIsExpanded"/> to 'true', use this flag too,
        ///             because it has no affect if <paramref name="_fnIsExpanded"/> is 'false' or 'null'.</param>
        private void UpdateTreeViewSelectionStateAndSetIsExpanded(TreeListView _treeView, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            // Only top-level items are visited here. The recursive call below handles the
            // children.
            foreach (TreeListViewItem item in _treeView.Items)
            {
                UpdateTreeViewItemSelectionStateAndSetIsExpanded(item, _fnIsExpanded, _fOnlyIfSelected);
            }
        }

        /// <summary>
        /// Update tree view item selection state and and set 'IsExpanded' of child items (recursive).
        /// </summary>
        /// <param name="_tvi">(In)Param: TreeViewItem where to update selection state and set 'IsExpanded'.</param>
        /// <param name="_fnIsExpanded">(In)Param: (true | false | null (default)). Set 'IsExpanded' to true or false is the default value 'null' or 'true' or 'false'?.</param>
        /// <param name="_fOnlyIfSelected">(In)Param: True, update only if selected items are selected; otherwise false.
        ///             Update status 'IsExpanded' only once, if an item on curernt stage or has parent or child item status,
        ///             is collapsed. The default value is false.
        ///             This parameter add an exception on updateing the childs of not 'IsSelected' items.
        ///             Default value 'false'. (Only if you set <paramref name="_fnIsExpanded"/> to 'true', use this flag too,
        ///             because it has no affect if <paramref name="_fnIsExpanded"/> is 'false' or 'null'.</param>
        private bool UpdateTreeViewItemSelectionStateAndSetIsExpanded(TreeListViewItem _tvi, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            bool fIsExpanded;

            // Only items tagged with a sensor take their selection from the model. Other items
            // keep their current IsItemSelected.
            if (IsTreeViewItemTypeOfDaliBaseSensor(_tvi) == true)
            {
                bool fIsSelect = GetIsSelectedFromCorrespondigSensor(_tvi);
                _tvi.IsItemSelected = fIsSelect;
            }

            // Remember the state before we overwrite e.g. on every call of this function.
            fIsExpanded = _tvi.IsExpanded;

            // A null value leaves each item's own expansion state as it is, apart from the child
            // rule below.
            if (_fnIsExpanded.HasValue == true)
            {
                // 'IsExpanded' is (true | false)
                if (fIsExpanded != _fnIsExpanded.Value)
                {
                    fIsExpanded = _fnIsExpanded.Value;
                }

                // With _fOnlyIfSelected, an unselected item is collapsed unless one of its
                // children ends up expanded.
                if (((_fnIsExpanded.Value == true)) && (_fOnlyIfSelected == true))
                {
                    if (_tvi.IsItemSelected == false)
                    {
                        fIsExpanded = false;
                    }
                }
            }

            foreach (TreeListViewItem childNode in _tvi.Items)
            {
                // An item is expanded whenever any child reports expanded, so the path to a deep
                // expanded item stays open. Example: slot expanded makes its channel expanded.
                if (UpdateTreeViewItemSelectionStateAndSetIsExpanded(childNode, _fnIsExpanded, _fOnlyIfSelected) == true)
                {
                    if (fIsExpanded == false)
                    {
                        fIsExpanded = true;
                    }
                }
            }

            // The value is written once, after all children have been processed.
            _tvi.IsExpanded = fIsExpanded;

            return fIsExpanded;
        }
        #endregion --------- Helper ---------

        #endregion

        #region -------- ContextMenu events ---------

        /// <summary>
        /// Occurs when control is gotten new 'SelectedTreeViewItem' and fires event new 'SelectedTreeViewItem' changed...
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnTvSensorChannels_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Check input parameter
            if (sender is TreeListView)
            {
                // Both the item losing selection and the item gaining it write their state back to
                // the model, so there is never more than one stale flag.
                if (e.OldValue != null)
                {
                    // Save value 'IsSelected' in 'IsSelectedOfCorrespondigPipeableElement'
                    TreeListViewItem tvi = e.OldValue as TreeListViewItem;
                    if (tvi != null)
                        SetIsSelectedOfCorrespondigSensor(tvi);
                }

                if (e.NewValue != null)
                {
                    // Save value 'IsSelected' in 'IsSelectedOfCorrespondigPipeableElement'
                    TreeListViewItem tvi = e.NewValue as TreeListViewItem;
                    if (tvi != null)
                        SetIsSelectedOfCorrespondigSensor(tvi);
                }
            }
        }

        /// <summary>
        /// Occurs when control selection state changed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnTvSensorChannels_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Check input parameter
            if (sender is TreeListView)
            {
                TreeListViewItem tvi = e.NewValue as TreeListViewItem;
                if (tvi != null)
                {
                    // Only the newly selected item is reported. A selection cleared to null raises
                    // no event.
                    FireEventSelectedTreeViewItemChanged(tvi);
                }
            }
        }


        /// <summary>
        /// Fire the event <see cref="SelectedTreeViewItemChanged"/> for changed selected item in tree view.
        /// </summary>
        /// <param name="_tvi">(In)Param: <see cref="TreeListViewItem"/>. The selected item object.</param>
        private void FireEventSelectedTreeViewItemChanged(TreeListViewItem _tvi)
        {
            // No event while an update is in progress
            if (IsUpdating())
            {
                // Selection changes made while BeginUpdate is active are not passed on to
                // listeners.
                return;
            }

            SelectedTreeViewItemChangedEventArgs args = new SelectedTreeViewItemChangedEventArgs(_tvi);
            SelectedTreeViewItemChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Event SelectionChanged of ComboBox 'cbSensorChannels' (content = sensor channels filter settings).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCbSensorChannels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This handler runs only after Init has set m_log. InitControls attaches it after the
            // initial selection, so it is not called before then.
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            ReloadSensorChannelsView();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Event ContextMenuClosing of TreeViewItem 'tvSensorChannels'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCmTreeViewItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            // The menu items' Tags are cleared when the menu closes, so a later click cannot act
            // on a tree item that is no longer targeted.
            m_cmiItemEdit.Tag = null;
            m_cmiItemDeAssign.Tag = null;
        }

        /// <summary>
        /// Event ContextMenuOpening of TreeViewItem 'tvSensorChannels'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCmTreeViewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // First, make sure it's not already showing because if it is then we need to close it first
            // Otherwise the context menu will close instantly
            m_cmTviSensors.IsOpen = false;

            // Check input parameter
            TreeListViewItem tvi = sender as TreeListViewItem;
            if (tvi == null)
            {
                e.Handled = true;
                return;
            }

            // Get state of flag 'IsSelected'
            bool fIsCurrenSelected = tvi.IsItemSelected;

            // Right-clicking an unselected item selects it first, so the menu and the selection
            // always refer to the same item.
            if (fIsCurrenSelected == false)     // !
            {
                tvSensorChannels.Select(tvi, false, false);
            }

            bool fIsTviTypeDaliSensorChannel = IsTreeViewItemTypeOfDaliSensorChannel(tvi);
            bool fIsTviTypeDaliRealSensorInstanceContainer = IsTreeViewItemTypeOfDaliRealSensorInstanceContainer(tvi);
            if (fIsTviTypeDaliRealSensorInstanceContainer == true)
            {
                // Check if item is a real sensor instance container <see cref="IDaliRealSensorInstanceContainer"/>
                IDaliBaseSensor sensorToEdit = GetBaseSensorFromTreeViewItem(tvi);
                if (sensorToEdit is IDaliRealSensorInstanceContainer)
                {
                    bool fIsAssignedRealSensorInstanceContainerForEdit = ((sensorToEdit as IDaliRealSensorInstanceContainer).IsAssigned == true);
                }
            }

            // Both menu items carry the target item in Tag. The Edit handler and the de-assign
            // command's parameter binding depend on it.
            m_cmiItemEdit.Tag = tvi;
            m_cmiItemDeAssign.Tag = tvi;

            // Enable/disable menu item 'Edit'
            m_cmiItemEdit.IsEnabled = fIsTviTypeDaliSensorChannel;
            // Visibility
            m_cmiItemEdit.Visibility = (m_cmiItemEdit.IsEnabled == true) ? Visibility.Visible : Visibility.Collapsed;
            // 'Remove assignment' is shown on both channels and slots. The command decides what to
            // do with each.
            m_cmiItemDeAssign.Visibility = (fIsTviTypeDaliSensorChannel || fIsTviTypeDaliRealSensorInstanceContainer) ? Visibility.Visible : Visibility.Collapsed;

            // The menu is opened by hand and the event is marked handled, so WPF does not open the
            // shared menu a second time.
            m_cmTviSensors.IsOpen = true;

            e.Handled = true;
        }

        /// <summary>
        /// Event Clicked of MenuItem 'Edit' in context menu of a TreeViewItem in 'tvSensorChannels'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemEdit_Click(object sender, RoutedEventArgs e)
        {
            // This relies on the Tag set when the menu opened. It throws if Tag is null or not a
            // TreeListViewItem.
            ICustomTreeViewItemObject ctvioToEdit = ((sender as MenuItem).Tag as TreeListViewItem).Header as ICustomTreeViewItemObject;
            if (ctvioToEdit != null)
            {
                // Only starts editing the name in place. The new name is committed through the
                // header's PropertyChanged handler.
                ctvioToEdit.IsEditModeActiveNodeText = true;
            }
        }
        #endregion -------- ContextMenu events ---------

        #region -------- Get dali sensor channel info from selected tree view item ---------

        /// <summary>
        /// Method to check and get dali sensor channel from selected tree-view item.
        /// </summary>
        /// <param name="_tvi">The selected tree view item obj. that contains the selected dali sensor channel.</param>
        /// <returns></returns>
        private static IDaliSensorChannel GetDaliSensorChannelFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetBaseSensorFromTreeViewItem(_tvi) as IDaliSensorChannel;
        }

        /// <summary>
        /// Method to check and get dali real sensor instanz container from selected tree-view item.
        /// </summary>
        /// <param name="_tvi">The selected tree view item obj. that contains the selected dali real sensor instance container.</param>
        /// <returns></returns>
        private static IDaliRealSensorInstanceContainer GetDaliRealSensorInstanceContainerFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetBaseSensorFromTreeViewItem(_tvi) as IDaliRealSensorInstanceContainer;
        }

        /// <summary>
        /// Method to check and get dali sensor channel from selected tree-view item.
        /// </summary>
        /// <param name="_tvi">The selected tree view item obj. that contains the selected dali sensor channel.</param>
        /// <returns></returns>
        private static IDaliSensorChannel GetDaliSensorChannelFromTreeListViewItem(TreeListViewItem _tvi)
        {
            return GetBaseSensorFromTreeViewItem(_tvi) as IDaliSensorChannel;
        }

        /// <summary>
        /// Method to check and get dali base sensor from selected tree-view item.
        /// </summary>
        /// <param name="_tvi">The selected tree view item obj. that contains the selected dali base sensor.</param>
        /// <returns></returns>
        private static IDaliBaseSensor GetBaseSensorFromTreeViewItem(TreeViewItem _tvi)
        {
            if (_tvi == null)
                return null;
            else
                // << .Tag > sensor channels tree tag element > base input element > dali base sensor
                return GetBaseSensorFromTreeElementTag(_tvi.Tag as SensorChannelsTreeElementTag);
        }

        /// <summary>
        /// Method to check and getdali base sensor from selected tree-view item.
        /// </summary>
        /// <param name="_tet">The selected sensor channels tree element tag obj. that contains the selected dali base sensor.</param>
        /// <returns></returns>
        private static IDaliBaseSensor GetBaseSensorFromTreeElementTag(SensorChannelsTreeElementTag _tet)
        {
            if (_tet == null)
                return null;

            IDaliBaseSensor baseSensor = null;

            if (_tet.Sensor != null)
            {
                baseSensor = _tet.Sensor;
            }

            return baseSensor;
        }

        #endregion -------- Get dali sensor channel info from selected tree view item ---------

        /// <summary>
        /// Sets the use projected name.
        /// </summary>
        /// <param name="fUseProjectedName">if set to <c>true</c> [f use projected name].</param>
        private void SetUseProjectedName(bool fUseProjectedName)
        {
            // The flag is stored even before Init. The manager is updated only once it exists, and
            // a value set before Init is not passed on to it by Init.
            m_fUseProjectedName = fUseProjectedName;

            if (m_daliSensorChannelManager != null)
            {
                // Initalize dali sensor channel mananger
                m_daliSensorChannelManager.UseProjectedName = fUseProjectedName;
            }
        }

        #region EventHandling


        /// <summary>
        /// Occurs when the debug handler get new debug message.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Event to catch a fired debug message event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event attributes.</param>
        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            this.ShowDebugMsg(e.Format, e.Obj);
        }

        /// <summary>
        /// Method to handle a debug message (no output).
        /// </summary>
        /// <param name="_sFormat">(In)Param: Debug format.</param>
        /// <param name="_obj">(In)Param: Debug message.</param>
        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }
        #endregion EventHandling

        #endregion ================================================= Methods =================================================

    }
}
