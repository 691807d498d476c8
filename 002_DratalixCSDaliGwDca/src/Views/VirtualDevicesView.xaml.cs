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

namespace Dratalix.CS.DaliGwDca.Views
{
    public partial class VirtualDevicesView : UserControl, IIsUpdatable, ICanFireSelectedTreeViewItemChanged
    {
        private enum EnumFilterVirtualDevicesView
        {
            All = 0,
            DaliGroups = 1,
            DaliSingleDevices = 2,
            DaliSensors = 3
        }

        /// <summary>
        /// This lock is static, so all instances of this view serialize on it, although each
        /// instance keeps its own counter.
        /// </summary>
        private static readonly object m_lockObject = new object();

        private int m_nUpdateCounter;

        private ILogger m_log;
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliAssignmentManager m_assignmentManager;

        private ContextMenu m_cmTviDevices;
        private MenuItem m_cmiItemEdit;
        private MenuItem m_cmiItemDeAssign;
        private MenuItem m_cmiItemDelete;
        private MenuItem m_cmiItemDeleteAllNotAssignedRealDeviceContainers;
        private MenuItem m_cmiItemShortAddress;

        private bool m_fUseProjectedName;

        private ICommand m_actionDeAssignRealFromVirtual;

        public ICommand ActionDeAssignRealFromVirtual => m_actionDeAssignRealFromVirtual;

        public bool UseProjectedName
        {
            get => m_fUseProjectedName;
            set => SetUseProjectedName(value);
        }

        public event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        
        public VirtualDevicesView()
        {
            InitializeComponent();

            m_nUpdateCounter = 0;

            m_fUseProjectedName = false;

            InitControls();
        }

        #region IIsUpdatable

        /// <summary>
        /// Calls nest. Each BeginUpdate needs a matching EndUpdate before selection events fire
        /// again.
        /// </summary>
        public void BeginUpdate()
        {
            lock (m_lockObject)
            {
                ++m_nUpdateCounter;
            }
        }

        public bool IsUpdating()
        {
            bool fUpd = false;
            lock (m_lockObject)
            {
                fUpd = m_nUpdateCounter > 0;
            }
            return fUpd;
        }

        public void EndUpdate()
        {
            // The counter never goes below zero. An EndUpdate without a matching BeginUpdate is
            // ignored.
            lock (m_lockObject)
            {
                if (m_nUpdateCounter > 0)
                {
                    --m_nUpdateCounter;
                }
            }
        }

        #endregion

        public void Init(ILogger _log, IDaliVirtualDeviceManager _daliVirtualDeviceManager,
            IDaliAssignmentManager _assignmentManager, ICommand _actionDeAssignRealFromVirtual)
        {
            if (_log == null)
            {
                string sMsg = string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log));
                throw new ArgumentNullException(sMsg);
            }

            if (_daliVirtualDeviceManager == null)
            {
                string sMsg = string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager));
                throw new ArgumentNullException(sMsg);
            }

            if (_assignmentManager == null)
            {
                string sMsg = string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager));
                throw new ArgumentNullException(sMsg);
            }

            if (_actionDeAssignRealFromVirtual == null)
            {
                string sMsg = string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_actionDeAssignRealFromVirtual));
                throw new ArgumentNullException(sMsg);
            }

            // Only the concrete DeAssignRealFromVirtualCommand type is accepted, not any ICommand.
            if (!(_actionDeAssignRealFromVirtual is DeAssignRealFromVirtualCommand))
            {
                string sMsg = string.Format("Argument is not valid. ['{0}' has invalid content!]", nameof(_actionDeAssignRealFromVirtual));
                throw new ArgumentException(sMsg);
            }

            // m_cmiItemDeAssign is found by InitControls in the constructor. It is null only if
            // the menu item's name in the XAML no longer matches.
            if (m_cmiItemDeAssign == null)
            {
                string sMsg = string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_cmiItemDeAssign));
                throw new InvalidOperationException(sMsg);
            }

            m_log = _log;

            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_assignmentManager = _assignmentManager;
            m_actionDeAssignRealFromVirtual = _actionDeAssignRealFromVirtual;

            // This menu item runs through its Command, so InitControls attaches no Click handler
            // to it.
            m_cmiItemDeAssign.Command = m_actionDeAssignRealFromVirtual;
        }

        private void InitControls()
        {
            m_cmTviDevices = FindResource(@"cmTviVirtualDevices") as ContextMenu;
            foreach (var vObj in m_cmTviDevices.Items)
            {
                MenuItem cmi = vObj as Control as MenuItem;
                if (cmi != null)
                {
                    if (@"cmiItemEdit".Equals(cmi.Name))
                    {
                        m_cmiItemEdit = cmi;
                        m_cmiItemEdit.Click += OnMenuItemEdit_Click;
                    }
                    else if (@"cmiItemDeAssign".Equals(cmi.Name))
                    {
                        m_cmiItemDeAssign = cmi;
                    }
                    else if (@"cmiItemDelete".Equals(cmi.Name))
                    {
                        m_cmiItemDelete = cmi;
                        m_cmiItemDelete.Click += OnMenuItemDelete_Click;
                    }
                    else if (@"cmiItemDeleteAllNotAssignedRealDeviceContainers".Equals(cmi.Name))
                    {
                        m_cmiItemDeleteAllNotAssignedRealDeviceContainers = cmi;
                        m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Click += OnMenuItemDeleteAllNotAssignedRealDeviceContainers_Click;
                    }
                    else if (@"cmiItemSetShortAddress".Equals(cmi.Name))
                    {
                        m_cmiItemShortAddress = cmi;
                        m_cmiItemShortAddress.Click += OnMenuItemShortAddress_Click;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            tvVirtualDevices.SelectedItemChanged += OnTvDevices_SelectedItemChanged;
            tvVirtualDevices.SelectionChanged += OnTvDevices_SelectionChanged;

            InitComboBoxVirtualDevices();
        }

        private void InitComboBoxVirtualDevices()
        {
            var liData = new List<IComboBoxImageItemObject>();
            
            var imgCellIcon = HelperViews.GetImageForSelectedElement();
            var imgAllDali = HelperDevicesViews.GetImageForDaliDevicesAndGroups();
            var cbioAllDali = new ComboBoxImageItemObject(
                (int)EnumFilterVirtualDevicesView.All,
                imgCellIcon,
                imgAllDali,
                Properties.Resources.sAll,
                null
            );
            liData.Add(cbioAllDali); 
            
            var imgDaliGroup = HelperDevicesViews.GetImageForDaliGroup();
            var cbioDaliGroup = new ComboBoxImageItemObject(
                (int)EnumFilterVirtualDevicesView.DaliGroups,
                imgCellIcon,
                imgDaliGroup,
                Properties.Resources.sDaliGroups,
                null
            );
            liData.Add(cbioDaliGroup);

            var imgDaliSingleDevice = HelperDevicesViews.GetImageForDaliSingleDevice();
            var cbioDaliSingleDevice = new ComboBoxImageItemObject(
                (int)EnumFilterVirtualDevicesView.DaliSingleDevices,
                imgCellIcon,
                imgDaliSingleDevice,
                Properties.Resources.sDaliSingleDaliDevices,
                null
            );
            liData.Add(cbioDaliSingleDevice);

            cbVirtualDevices.ItemsSource = liData;
            // SelectedIndex is set before the handler is attached. This stops the initial
            // selection from calling ReloadDevicesView, which needs m_log and the managers that
            // Init provides later.
            cbVirtualDevices.SelectedIndex = 0;
            cbVirtualDevices.SelectionChanged += OnCbVirtualDevices_SelectionChanged;
        } 

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        private TreeListViewItem CreateTreeViewItemFolder(string _sName)
        {
            TreeListViewItem tvi = new TreeListViewItem()
            {
                Tag = new TreeElementTag(EnumTreeElementType.tetFolder)

            };

            ImageSource img = HelperViews.GetImageForFolder();

            bool fIsNodeTextEditable = false;
            var tviObject = CreateCustomTreeViewItemObject(img, _sName, fIsNodeTextEditable);
            tvi.Header = tviObject;
            tvi.ContextMenu = m_cmTviDevices;

            tvi.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tvi.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tvi;
        }

        private TreeListViewItem CreateTreeViewItemVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            TreeListViewItem tvi = new TreeListViewItem();

            TreeElementTag tet = null;
            string sNumber = null;
            string sDeviceType = null;
            string sDeviceTypeToolTip = null;
            ImageSource imgNodeImage = null;
            IComparable objCompareThis = null;

            if (_virtualDevice is IDaliGroup)
            {
                EnumTreeElementType enTreeElementType = EnumTreeElementType.tetDaliGroup;
                tet = new TreeElementTag(enTreeElementType, _virtualDevice);

                IDaliGroup daliGroup = _virtualDevice as IDaliGroup;
                sNumber = Convert.ToString(daliGroup.InstanceNumber);
                sDeviceType = CreateDisplayGroupType(daliGroup);
                sDeviceTypeToolTip = CreateDisplayGroupTypeToolTip(daliGroup);
                imgNodeImage = HelperDevicesViews.GetImageForDaliGroup();
                objCompareThis = new ComparableDaliGroup(daliGroup);

                tvi.AllowDrop = true;
                tvi.Drop += OnTviDeviceGroup_Drop;
                tvi.DragOver += OnTviDeviceGroup_DragOver;
            }
            else if (_virtualDevice is IDaliSingleDevice)
            {
                EnumTreeElementType enTreeElementType = EnumTreeElementType.tetDaliSingleDevice;
                tet = new TreeElementTag(enTreeElementType, _virtualDevice);

                IDaliSingleDevice sdSingleDevice = _virtualDevice as IDaliSingleDevice;
                sNumber = Convert.ToString(_virtualDevice.ShortAddress);
                sDeviceType = CreateDisplayDeviceType(sdSingleDevice);
                sDeviceTypeToolTip = CreateDisplayDeviceTypeToolTip(sdSingleDevice);
                imgNodeImage = HelperDevicesViews.GetImageForDaliSingleDevice(sdSingleDevice);
                objCompareThis = new ComparableDaliSingleDevice(_virtualDevice as IDaliSingleDevice);

                tvi.AllowDrop = true;
                tvi.Drop += OnTviDevice_Drop;
                tvi.DragOver += OnTviDevice_DragOver;
            }

            tvi.Tag = tet;

            string sTextOptional1 = null;   
            bool fAnimateStateImage = false;
            Viewbox vbStateImage = HelperDevicesViews.GetViewboxFromDeviceStates(this,
                _virtualDevice.State, _virtualDevice.CommissioningState, out fAnimateStateImage);

            bool fIsNodeTextEditable = true;

            var tviObject = CreateCustomTreeViewItemObject(
                imgNodeImage, CreateDisplayName(_virtualDevice), fIsNodeTextEditable, 
                _sOptionalNodeText: sTextOptional1,
                _sOptionalText1: sNumber,
                _sOptionalText2: sDeviceType,
                _sOptionalText2ToolTip: sDeviceTypeToolTip,
                _vbOptionalViewbox: vbStateImage,
                _fOptionalViewboxDoRotate: fAnimateStateImage,
                _objectToCompare: objCompareThis,
                _oTag: _virtualDevice
            );
            tviObject.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;
            tvi.Header = tviObject;

            tvi.ContextMenu = m_cmTviDevices;

            tvi.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tvi.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing; 

            return tvi;
        }

        private TreeListViewItem CreateTreeViewItemRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            if (_realDeviceContainer == null)
            {
                return null;
            }

            TreeListViewItem tvi = new TreeListViewItem();

            TreeElementTag tet = new TreeElementTag(EnumTreeElementType.tetDaliRealDevice, _realDeviceContainer);
            tvi.Tag = tet;

            ImageSource imgNodeImage = HelperDevicesViews.GetImageForDaliRealDeviceContainer(_realDeviceContainer);   

            bool fAnimateStateImage = false; 
            string sTextOptional1 = CreateDisplayName(_realDeviceContainer);
            string sTextOptional2 = CheckAndGetTagMultiAssigned(_realDeviceContainer);
            string sNumber = Convert.ToString(_realDeviceContainer.ShortAddress);
            string sDeviceType = CreateDisplayDeviceType(_realDeviceContainer);
            string sDeviceTypeToolTip = CreateDisplayDeviceTypeToolTip(_realDeviceContainer);
            bool fAnimateInformationImage = false;
            Viewbox vbInformationImage = HelperDevicesViews.GetViewboxFromDeviceStates(this,
                _realDeviceContainer.State, _realDeviceContainer.CommissioningState, out fAnimateInformationImage);

            // The comparer captures UseProjectedName when it is created. Items built before the
            // flag changes keep their old sort key until the tree is reloaded.
            ComparableDaliRealDeviceContainer cmpDaliRealDevice = 
                new ComparableDaliRealDeviceContainer(_realDeviceContainer, UseProjectedName);

            bool fIsNodeTextEditable = true;

            var tviObject = CreateCustomTreeViewItemObject(
                imgNodeImage, sTextOptional1, fIsNodeTextEditable,
                _sOptionalNodeText: sTextOptional2,
                _fNodeImageDoBlink: fAnimateStateImage,
                _sOptionalText1: sNumber,
                _sOptionalText2: sDeviceType,
                _sOptionalText2ToolTip: sDeviceTypeToolTip,
                _vbOptionalViewbox: vbInformationImage,
                _fOptionalViewboxDoRotate: fAnimateInformationImage,    
                _objectToCompare: cmpDaliRealDevice,
                _oTag: _realDeviceContainer
            );
            tviObject.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;
            tvi.Header = tviObject;

            tvi.AllowDrop = true;
            tvi.Drop += OnTviDeviceContainer_Drop;
            tvi.DragOver += OnTviDeviceContainer_DragOver;

            tvi.ContextMenu = m_cmTviDevices;

            tvi.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tvi.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tvi;
        }

        /// <summary>
        /// Only NodeText edits on items that carry a virtual device are forwarded to the manager.
        /// Folders have no such tag and are ignored.
        /// </summary>
        private void OnCustomTreeViewItemObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ICustomTreeViewItemObject obj = sender as ICustomTreeViewItemObject;
            if (e.PropertyName == @"NodeText")
            {
                IDaliVirtualDevice virtualDevice = obj.Tag as IDaliVirtualDevice;
                if (virtualDevice != null)
                {
                    string sNodeTextNew = obj.NodeText;
                    string sNameNew = m_daliVirtualDeviceManager.RenameDaliVirtualDevice(virtualDevice, sNodeTextNew);
                    // The manager may return a different name than the one typed. Writing it back
                    // raises PropertyChanged again. The second pass renames with the returned text
                    // and stops once the two strings match.
                    if (sNameNew != sNodeTextNew)
                    {
                        obj.NodeText = sNameNew;
                    }
                }
            }
        }

        private void OnTviDeviceGroup_DragOver(object sender, DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                var assignData = e.Data.GetData(typeof(AssignData)) as AssignData;
                if (assignData != null)
                {
                    var liDaliRealDevices = assignData.RealDevicesToAssign;

                    var daliGroup = GetDaliGroupFromTreeViewItem(sender as TreeListViewItem);
                    if (m_assignmentManager.CanAssignDevices(daliGroup, liDaliRealDevices))
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }

            e.Handled = true;
        }

        private void OnTviDeviceGroup_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            // DragOver leaves Effects at None whenever CanAssignDevices refused the drop, so a
            // refused drop changes nothing here.
            if (e.Effects != DragDropEffects.None)
            {
                if (e.Data.GetDataPresent(typeof(AssignData)))
                {
                    var assignData = e.Data.GetData(typeof(AssignData)) as AssignData;
                    if (assignData != null)
                    {
                        // A group accepts any non-empty set of real devices. An empty AssignData
                        // is ignored.
                        if (assignData.CountDevices > 0)
                        {
                            var liDaliRealDevices = assignData.RealDevicesToAssign;

                            var daliGroup = GetDaliGroupFromTreeViewItem(sender as TreeListViewItem);
                            m_assignmentManager.AssignRealDevicesToDaliGroup(daliGroup, liDaliRealDevices);
                        }
                    }
                }
            }

            e.Handled = true;
        }

        private void OnTviDevice_DragOver(object sender, DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                var assignData = e.Data.GetData(typeof(AssignData)) as AssignData;
                if (assignData != null)
                {
                    var liDaliRealDevices = assignData.RealDevicesToAssign;

                    var sdSingleDevice = GetDaliSingleDeviceFromTreeViewItem(sender as TreeListViewItem);
                    if (m_assignmentManager.CanAssignDevices(sdSingleDevice, liDaliRealDevices))
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }

            e.Handled = true;
        }

        private void OnTviDevice_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Effects != DragDropEffects.None)
            {
                if (e.Data.GetDataPresent(typeof(AssignData)))
                {
                    var assignData = e.Data.GetData(typeof(AssignData)) as AssignData;
                    if (assignData != null)
                    {
                        // A single device accepts exactly one real device. Drops carrying zero or
                        // several devices do nothing.
                        if (assignData.CountDevices == 1)
                        {
                            IDaliRealDevice daliRealDevice = assignData.RealDevicesToAssign.ElementAt(0);

                            var sdSingleDevice = GetDaliSingleDeviceFromTreeViewItem(sender as TreeListViewItem);
                            m_assignmentManager.AssignRealToSingleDevice(sdSingleDevice, daliRealDevice);
                        }
                    }
                }
            }

            e.Handled = true;
        }

        private void OnTviDeviceContainer_DragOver(object sender, DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                var assignData = e.Data.GetData(typeof(AssignData)) as AssignData;
                if (assignData != null)
                {
                    var liDaliRealDevices = assignData.RealDevicesToAssign;

                    var drdContainer = GetDaliRealDeviceContainerFromTreeViewItem(sender as TreeListViewItem);
                    if (m_assignmentManager.CanAssignDevices(drdContainer, liDaliRealDevices))
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }

            e.Handled = true;
        }

        private void OnTviDeviceContainer_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Effects != DragDropEffects.None)
            {
                if (e.Data.GetDataPresent(typeof(AssignData)))
                {
                    var assignData = e.Data.GetData(typeof(AssignData)) as AssignData;
                    if (assignData != null)
                    {
                        // A container holds exactly one real device. Drops carrying zero or
                        // several devices are ignored.
                        if (assignData.CountDevices == 1)
                        {
                            IDaliRealDevice daliRealDevice = assignData.RealDevicesToAssign.ElementAt(0);

                            var drdContainer = GetDaliRealDeviceContainerFromTreeViewItem(sender as TreeListViewItem);
                            m_assignmentManager.AssignRealDeviceToContainer(drdContainer, daliRealDevice);
                        }
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Collects matching devices from this item and all its descendants in depth-first order.
        /// It appends to the caller's list and returns how many were added. Null filter values are
        /// passed to IsMatchDaliDevice unchanged.
        /// </summary>
        private int GetDevicesFromTreeViewItem(TreeListViewItem _tvi, ref List<IDaliBaseDevice> _liDaliBaseDevices,
            bool? _fnIsSelected = null, EnumDaliDeviceState? _enState = null, EnumDaliDeviceCommissioningState? _enCommissioningState = null)
        {
            int nFound = 0;

            if (IsTreeViewItemTypeOfDaliBaseDevice(_tvi))
            {
                TreeElementTag tet = _tvi.Tag as TreeElementTag;
                IDaliBaseDevice daliBaseDevice = tet.Device;
                if (daliBaseDevice != null)
                {
                    if (m_daliVirtualDeviceManager.IsMatchDaliDevice(daliBaseDevice, _fnIsSelected, _enState, _enCommissioningState))
                    {
                        _liDaliBaseDevices.Add(daliBaseDevice);
                        ++nFound;
                    }
                }
            }

            foreach (TreeListViewItem tvi in _tvi.Items)
            {
                nFound += GetDevicesFromTreeViewItem(tvi, ref _liDaliBaseDevices,
                    _fnIsSelected, _enState, _enCommissioningState);
            }

            return nFound;
        }

        /// <summary>
        /// Depth-first search that matches on device ID, not on reference. The first hit wins and
        /// null is returned when nothing matches.
        /// </summary>
        private TreeListViewItem GetTreeViewItemFromDevice(ItemCollection _items, IDaliVirtualDevice _virtualDevice)
        {
            TreeListViewItem tviFound = null;

            foreach (var vObj in _items)
            {
                TreeListViewItem tvi = vObj as TreeListViewItem;

                TreeElementTag tet = tvi.Tag as TreeElementTag;
                if (tet != null)
                {
                    IDaliBaseDevice dbd = tet.Device;
                    if ((dbd != null) && (dbd.ID == _virtualDevice.ID))
                    {
                        return tvi;
                    }
                }

                tviFound = GetTreeViewItemFromDevice(tvi.Items, _virtualDevice);
                if (tviFound != null)
                {
                    break;
                }
            }

            return tviFound;
        }

        private bool GetIsSelectedFromCorrespondigDevice(TreeListViewItem _tvi)
        {
            bool fIsSelected = false;

            if (_tvi != null)
            {
                TreeElementTag tet = _tvi.Tag as TreeElementTag;
                if (tet != null)
                {
                    IDaliBaseDevice bdDevice = tet.Device;
                    if (bdDevice != null)
                    {
                        fIsSelected = bdDevice.IsSelected;
                    }
                }
            }

            return fIsSelected;
        }

        private void SetIsSelectedOfCorrespondigDevice(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return;
            }

            TreeElementTag tet = _tvi.Tag as TreeElementTag;
            if (tet != null)
            {
                IDaliBaseDevice bdDevice = tet.Device;
                if (bdDevice != null)
                {
                    IDaliVirtualDevice virtualDevice = bdDevice as IDaliVirtualDevice;
                    virtualDevice.IsSelected = _tvi.IsItemSelected;
                }
            }
        }

        private IDaliGroup GetParentGroupFromTreeListViewItemOfRealDevice(TreeListViewItem _tviRealDevice)
        {
            IDaliGroup daliGroup = null;

            TreeListViewItem tviParent = GetParentOfTreeListViewItem(_tviRealDevice);
            if (tviParent != null)
            {
                TreeElementTag tet = tviParent.Tag as TreeElementTag;
                daliGroup = tet.Device as IDaliGroup;
            }

            return daliGroup;
        }

        /// <summary>
        /// _tvi.Parent is only checked for null here. The actual parent item is found by walking
        /// the visual tree from it.
        /// </summary>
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
        /// Walks up the visual tree to the nearest TreeViewItem. The result is null if there is
        /// none or if that item is not a TreeListViewItem.
        /// </summary>
        private static TreeListViewItem GetTreeViewItem(DependencyObject _sender)
        {
            for (; _sender != null; _sender = VisualTreeHelper.GetParent(_sender))
            {
                if (_sender is TreeViewItem)
                {
                    break;
                }
            }

            return _sender as TreeListViewItem;
        }

        private static bool IsTreeViewItemTypeOfDaliBaseDevice(TreeListViewItem _tvi)
        {
            bool fCheck = false;
            IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(_tvi);
            if (bdDevice != null)
            {
                fCheck = true;
            }
            return fCheck;
        }

        private static bool IsTreeViewItemTypeOfDaliGroup(TreeListViewItem _tvi)
        {
            bool fCheck = false;
            IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(_tvi);
            if (bdDevice != null)
            { 
                fCheck = bdDevice is IDaliGroup;
            }
            return fCheck;
        }

        private static bool IsTreeViewItemTypeOfDaliGroups(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return false;
            }

            return IsTreeViewItemTypeOfFolder(_tvi, Properties.Resources.sDaliGroups);
        }

        private static bool IsTreeViewItemTypeOfDaliRealDeviceContainer(TreeListViewItem _tvi)
        {
            bool fCheck = false;
            IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(_tvi);
            if (bdDevice != null)
            {
                fCheck = bdDevice is IDaliRealDeviceContainer;
            }
            return fCheck;
        }

        private static bool IsTreeViewItemTypeOfDaliSingleDevice(TreeListViewItem _tvi)
        {
            bool fCheck = false;
            IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(_tvi);
            if (bdDevice != null)
            {
                fCheck = bdDevice is IDaliSingleDevice;
            }
            return fCheck;
        }

        private static bool IsTreeViewItemTypeOfDaliSingleDevices(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return false;
            }

            return IsTreeViewItemTypeOfFolder(_tvi, Properties.Resources.sDaliSingleDaliDevices);
        }

        /// <summary>
        /// A folder is recognised by the folder tag type plus its displayed text equal to the
        /// localized folder name. Null or empty names never match.
        /// </summary>
        private static bool IsTreeViewItemTypeOfFolder(TreeListViewItem _tvi, string _sFolderName)
        {
            if (_tvi == null)
            {
                return false;
            }
            if (_sFolderName == null)
            {
                return false;
            }
            if (_sFolderName.Length == 0)
            {
                return false;
            }

            bool fCheck = false;
            TreeElementTag tet = _tvi.Tag as TreeElementTag;
            if (tet != null)
            {
                if (tet.TreeElementType == EnumTreeElementType.tetFolder)
                {
                    IComparableCustomTreeViewItemObject tviObject = _tvi.Header as IComparableCustomTreeViewItemObject;
                    if (tviObject != null)
                    {
                        if (tviObject.NodeText == _sFolderName)
                        {
                            fCheck = true;
                        }
                    }
                }
            } 
            return fCheck;
        }

        public void ReloadDevicesView()
        {
            // The tree is always rebuilt from scratch. Item state is restored afterwards from the
            // devices' IsSelected flags, not kept in the old items.
            if (tvVirtualDevices.HasItems)
            {
                tvVirtualDevices.Items.Clear();
            }

            var cbioSelected = cbVirtualDevices.SelectedItem as ComboBoxImageItemObject;
            // The Id values are the EnumFilterVirtualDevicesView numbers given in
            // InitComboBoxVirtualDevices. Any unknown value falls back to showing all items.
            var enFilter = (EnumFilterVirtualDevicesView)cbioSelected.Id;
            switch (enFilter)
            {
                case EnumFilterVirtualDevicesView.All:
                    DoReadAllItems(tvVirtualDevices);
                    break;
                case EnumFilterVirtualDevicesView.DaliGroups:
                    DoReadGroups(tvVirtualDevices);
                    break;
                case EnumFilterVirtualDevicesView.DaliSingleDevices:
                    DoReadSingleDevices(tvVirtualDevices);
                    break;
                case EnumFilterVirtualDevicesView.DaliSensors:
                    DoReadSensors(tvVirtualDevices);
                    break;
                default:
                    DoReadAllItems(tvVirtualDevices);
                    break;
            }

            bool fOnlyIfSelected = false;
            UpdateTreeViewSelectionStateAndExpand(tvVirtualDevices, fOnlyIfSelected);

            tvVirtualDevices.RefreshColumnsWidth();
        }

        /// <summary>
        /// When only groups are shown, selection flags of single devices are cleared because those
        /// items are not visible. DoReadAllItems passes false so both kinds keep their flags.
        /// </summary>
        private void DoReadGroups(TreeListView _tvVirtualDevices, bool _fResetFlagIsSelected = true)
        {
            if (_fResetFlagIsSelected)
            {
                ResetFlagIsSelectedFromSingleDevices();
            }

            if (m_daliVirtualDeviceManager.HasDaliGroup())
            {   
                TreeListViewItem tviGroup = CreateTreeViewItemFolder(Properties.Resources.sDaliGroups);
                _tvVirtualDevices.Items.Add(tviGroup);

                foreach (var vObj in m_daliVirtualDeviceManager.GetEnumerableOfDaliGroups())
                {
                    TreeListViewItem tviDaliGroup = CreateTreeViewItemVirtualDevice(vObj);

                    // This replaces the tag already set by CreateTreeViewItemVirtualDevice with an
                    // equivalent one of the same type and device.
                    EnumTreeElementType enTreeElementType = EnumTreeElementType.tetDaliGroup;
                    TreeElementTag tet = new TreeElementTag(enTreeElementType, vObj);
                    tviDaliGroup.Tag = tet;

                    tviGroup.Items.Add(tviDaliGroup);

                    // Children are filled only after the group item is added to the folder.
                    UpdateGroupChilds(tviDaliGroup);
                }

                if (tviGroup.Items.Count > 0)
                {
                    ListSortDirection nSortDirection = ListSortDirection.Ascending;
                    SortTreeViewItemCollection(tviGroup.Items, nSortDirection);
                }
            }
        }       

        private void UpdateGroupChilds(TreeListViewItem _tviGroup)
        {
            TreeElementTag tet = _tviGroup.Tag as TreeElementTag;
            IDaliGroup daliGroup = tet.Device as DaliGroup;

            // The group's children are cleared first so that repeated calls never duplicate
            // container items.
            _tviGroup.Items.Clear();
            // insert children
            foreach (var vObj in daliGroup.AssignedRealDeviceContainers)
            {
                TreeListViewItem tviRealDeviceContainer = CreateTreeViewItemRealDeviceContainer(vObj);
                _tviGroup.Items.Add(tviRealDeviceContainer);
            }

            if (_tviGroup.Items.Count > 0)
            {
                ListSortDirection nSortDirection = ListSortDirection.Ascending;
                SortTreeViewItemCollection(_tviGroup.Items, nSortDirection);
            }
        }

        /// <summary>
        /// When only single devices are shown, selection flags of groups and their containers are
        /// cleared. DoReadAllItems passes false to keep them.
        /// </summary>
        private void DoReadSingleDevices(TreeListView _tvVirtualDevices, bool _fResetFlagIsSelected = true)
        {
            if (_fResetFlagIsSelected)
            {
                ResetFlagIsSelectedFromGroups();
            }

            if (m_daliVirtualDeviceManager.HasDaliSingleDevice())
            {
                TreeListViewItem tviSingleDevice = CreateTreeViewItemFolder(Properties.Resources.sDaliSingleDaliDevices);
                _tvVirtualDevices.Items.Add(tviSingleDevice);

                foreach (var vObj in m_daliVirtualDeviceManager.GetEnumerableOfDaliSingleDevices())
                {
                    TreeListViewItem tviDaliSingleDevice = CreateTreeViewItemVirtualDevice(vObj);

                    EnumTreeElementType enTreeElementType = EnumTreeElementType.tetDaliSingleDevice;
                    TreeElementTag tet = new TreeElementTag(enTreeElementType, vObj);
                    tviDaliSingleDevice.Tag = tet;

                    tviSingleDevice.Items.Add(tviDaliSingleDevice);
                }

                if (tviSingleDevice.Items.Count > 0)
                {
                    ListSortDirection nSortDirection = ListSortDirection.Ascending;
                    SortTreeViewItemCollection(tviSingleDevice.Items, nSortDirection);
                }
            }
        }

        private void DoReadSensors(TreeListView _tvVirtualDevices, bool _fResetFlagIsSelected = true)
        {
        }

        private void DoReadAllItems(TreeListView _tvVirtualDevices)
        {
            bool fResetFlagIsSelected = false;
            DoReadGroups(_tvVirtualDevices, fResetFlagIsSelected);
            DoReadSingleDevices(_tvVirtualDevices, fResetFlagIsSelected);
            DoReadSensors(_tvVirtualDevices, fResetFlagIsSelected);
        }

        private void ResetFlagIsSelectedFromSingleDevices()
        {
            foreach (var vDaliSingleDevice in m_daliVirtualDeviceManager.GetEnumerableOfDaliSingleDevices())
            {
                vDaliSingleDevice.IsSelected = false;
            }
        }

        private void ResetFlagIsSelectedFromGroups()
        {
            foreach (var vDaliGroup in m_daliVirtualDeviceManager.GetEnumerableOfDaliGroups())
            {
                vDaliGroup.IsSelected = false;
                ResetFlagIsSelectedFromGroupChilds(vDaliGroup);
            }
        }

        private void ResetFlagIsSelectedFromGroupChilds(IDaliGroup _daliGroup)
        {
            foreach (var vDaliRealDeviceContainer in _daliGroup.AssignedRealDeviceContainers)
            {
                vDaliRealDeviceContainer.IsSelected = false;
            }
        }

        /// <summary>
        /// " *" flags a real device that is assigned to more than one virtual device. The text is
        /// null when the container is unassigned or the device has only one assignment.
        /// </summary>
        private string CheckAndGetTagMultiAssigned(IDaliRealDeviceContainer _realDeviceContainer)
        {
            string sOptionalText2 = null;

            if ((_realDeviceContainer.IsAssigned ) && 
                (_realDeviceContainer.DaliRealDevice.CountAssignedVirtualDevices > 1))
            {
                sOptionalText2 = " *";
            }

            return sOptionalText2;
        }

        private string CreateDisplayDeviceType(IDaliRealDeviceContainer _realDeviceContainer)
        {
            return DeviceTypeAsString(_realDeviceContainer);
        }

        private string CreateDisplayDeviceTypeToolTip(IDaliRealDeviceContainer _realDeviceContainer)
        {                                                                                            
            string sToolTip = null;

            // Unassigned containers get no tooltip, since null is returned.
            if (_realDeviceContainer.IsAssigned)
            {
                sToolTip = HelperDevicesViews.DaliRealDeviceTypesAsString(_realDeviceContainer.DaliRealDevice, @"DT", ", ");
            }

            return sToolTip;
        }

        private string CreateDisplayDeviceType(IDaliSingleDevice _singleDevice)
        {
            return DeviceTypeAsString(_singleDevice);
        }

        private string CreateDisplayDeviceTypeToolTip(IDaliSingleDevice _singleDevice)
        {
            string sToolTip = string.Empty;

            // Universal devices use a fixed resource text instead of a list of device types.
            if (_singleDevice.DaliDeviceType == EnumDaliDeviceType.Universal)
            {
                sToolTip = Properties.Resources.sToolTipDeviceTypeUniversal;
            }
            else
            {
                sToolTip = HelperDevicesViews.DaliSingleDeviceTypesAsString(_singleDevice, @"DT");
            }

            return sToolTip;
        }

        private string CreateDisplayGroupType(IDaliGroup _daliGroup)
        {
            return HelperDevicesViews.GroupTypeAsString(_daliGroup);
        }

        private string CreateDisplayGroupTypeToolTip(IDaliGroup _daliGroup)
        {
            return GroupTypeToolTip(_daliGroup);
        }

        private string CreateDisplayName(IDaliVirtualDevice _virtualDevice)
        {
            string sName = _virtualDevice.Name;

            // Containers are named through the same helper the comparer uses, so the shown name
            // and the sort key follow UseProjectedName together.
            if (_virtualDevice is IDaliRealDeviceContainer)
            {
                IDaliRealDeviceContainer realDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;
                sName = CreateDisplayNameForContainer(realDeviceContainer);
            }

            return sName;
        }

        private string CreateDisplayNameForContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            return ComparableDaliRealDeviceContainer.CreateDisplayName(_realDeviceContainer, UseProjectedName);
        }

        private string DeviceTypeAsString(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // An unassigned container shows "-" in the device type column.
            const string sFiller = @"-";

            string sValue = sFiller;
            if (_realDeviceContainer.IsAssigned)
            {
                sValue = ComparableDaliRealDevice.CreateDisplayDeviceTypes(_realDeviceContainer.DaliRealDevice);
            }

            return sValue;
        }

        private string DeviceTypeAsString(IDaliSingleDevice _singleDevice)
        {
            const bool fWithNumber = false;

            return HelperDevicesViews.DaliSingleDeviceTypesAsString(_singleDevice, string.Empty, fWithNumber);
        }

        private string GroupTypeToolTip(IDaliGroup _daliGroup)
        {
            string sValue = string.Empty;

            EnumDaliGroupType enGroupType = _daliGroup.GroupType;
            switch (enGroupType)
            {
                case EnumDaliGroupType.Brightness:
                    sValue = Properties.Resources.sToolTipGroupTypeBrightness;
                    break;
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                    sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndColourTemperature;
                    break;
                case EnumDaliGroupType.BrightnessAndRgb:
                    sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndRgb;
                    break;
                case EnumDaliGroupType.BrightnessAndRgbw:
                    sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndRgbw;
                    break;
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    sValue = Properties.Resources.sToolTipGroupTypeBrightnessAndXyCoordinates;
                    break;
                default:
                    // Every EnumDaliGroupType value needs a case here. Any other value throws
                    // while the tree item is being built.
                    throw new InvalidEnumArgumentException(@"eDaliGroupType", (int)enGroupType, typeof(EnumDaliGroupType));
            }

            return sValue;
        }

        /// <summary>
        /// Passing null clears any sorting and leaves the items in insertion order.
        /// </summary>
        private void SortTreeViewItemCollection(ItemCollection _itemCollection, ListSortDirection? _listSortDirection = ListSortDirection.Ascending)
        {
            _itemCollection.SortDescriptions.Clear();

            if (_listSortDirection.HasValue)
            {
                // Sorting by "Header" compares the ComparableCustomTreeViewItemObject instances
                // themselves. Their order therefore comes from the IComparable object given when
                // each header was created.
                var sd = new SortDescription(@"Header", _listSortDirection.Value);    // sort expression contains name of the property in the underlying object. 
                _itemCollection.SortDescriptions.Add(sd);
            }
        }

        private IComparableCustomTreeViewItemObject CreateCustomTreeViewItemObject(ImageSource _imgNodeImage, string _sNodeText, 
            bool _fIsEditableNodeText, string _sOptionalNodeText = null, bool _fNodeImageDoBlink = false, string _sOptionalText1 = null, 
            string _sOptionalText2 = null, string _sOptionalText2ToolTip = null, Viewbox _vbOptionalViewbox = null, 
            bool _fOptionalViewboxDoRotate = false, string _sOptionalNumber = @"", IComparable _objectToCompare = null, object _oTag = null)
        {
            var treeViewItemObject = new ComparableCustomTreeViewItemObject(_sOptionalNumber, _imgNodeImage, _fNodeImageDoBlink, _sNodeText,
                _fIsEditableNodeText, _sOptionalNodeText, _sOptionalText1, _sOptionalText2, _sOptionalText2ToolTip, _vbOptionalViewbox,
                _fOptionalViewboxDoRotate, _objectToCompare, _oTag);
            return treeViewItemObject;
        }

        /// <summary>
        /// Only containers inside groups are refreshed, and only those whose assigned real device
        /// has the same ID as _realDevice.
        /// </summary>
        public void UpdateAllDaliRealDeviceContainersForDaliRealDevice(IDaliRealDevice _realDevice)
        {
            foreach (var vVirtualDeviceID in _realDevice.AssignedVirtualDevices)
            {
                if (vVirtualDeviceID is IDaliGroup)
                {
                    foreach (var vRealDeviceContainerID in (vVirtualDeviceID as IDaliGroup).AssignedRealDeviceContainers)
                    {
                        if ((vRealDeviceContainerID.IsAssigned) &&
                            (vRealDeviceContainerID.DaliRealDevice.ID == _realDevice.ID))
                        {
                            UpdateTreeViewItemOfDaliVirtualDevice(vRealDeviceContainerID);
                        }
                    }
                }
            }
        }

        private void UpdateTreeViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return;
            }

            UpdateTreeViewItemName(_tvi);
            UpdateTreeViewItemState(_tvi);
        }

        private void UpdateTreeViewItemName(TreeListViewItem _tvi)
        {
            TreeElementTag tet = _tvi.Tag as TreeElementTag;

            IDaliVirtualDevice virtualDevice = tet.Device as IDaliVirtualDevice;
            string sNodeText = CreateDisplayName(virtualDevice);

            ICustomTreeViewItemObject obj = _tvi.Header as ICustomTreeViewItemObject;
            if (obj != null)
            {
                obj.NodeText = sNodeText;
            }
        }

        public void UpdateTreeViewItemOfDaliVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            TreeListViewItem tviFound = GetTreeViewItemFromDevice(tvVirtualDevices.Items, _virtualDevice);
            if (tviFound != null)
            {
                UpdateTreeViewItem(tviFound);
            }
        }

        private void UpdateTreeViewItemState(TreeListViewItem _tvi)
        {
            TreeElementTag tet = _tvi.Tag as TreeElementTag;
            IDaliBaseDevice bdDevice = tet.Device;

            // A tag without a device is shown with the NotAvailable and default commissioning
            // states.
            EnumDaliDeviceState enState = bdDevice == null ? EnumDaliDeviceState.dsUnknown : bdDevice.State;
            EnumDaliDeviceCommissioningState enCommissioningState = bdDevice == null ?
                EnumDaliDeviceCommissioningState.dcsNotCommissioned : bdDevice.CommissioningState;

            bool fAnimateStateImage = false;
            Viewbox vbStateImage = HelperDevicesViews.GetViewboxFromDeviceStates(this, enState, enCommissioningState, out fAnimateStateImage);

            ChangeStateImageOfTreeViewItem(_tvi, vbStateImage, fAnimateStateImage);
        }

        private void ChangeStateImageOfTreeViewItem(TreeListViewItem _tvi, Viewbox _vbNewState, bool _fDoRotate = false)
        {
            if (_tvi == null)
            {
                return;
            }

            ICustomTreeViewItemObject obj = _tvi.Header as ICustomTreeViewItemObject;
            if (obj != null)
            {
                obj.OptionalViewbox = _vbNewState;
                obj.OptionalViewboxDoRotate = _fDoRotate;
            }
        }

        private void ChangeImageOfTreeViewItem(TreeListViewItem _tvi, ImageSource _newImage)
        {
            if (_tvi == null)
            {
                return;
            }

            ICustomTreeViewItemObject obj = _tvi.Header as ICustomTreeViewItemObject;
            if (obj != null)
            {
                obj.NodeImage = _newImage;
            }
        }

        private void UpdateTreeViewSelectionState(TreeListView _tv)
        {
            bool? fIsExpanded = null;
            bool fOnlyIfSelected = false;
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, fIsExpanded, fOnlyIfSelected);
        }

        private void UpdateTreeViewSelectionStateAndExpand(TreeListView _tv, bool _fOnlyIfSelected = false)
        {
            bool? fIsExpanded = true;
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, fIsExpanded, _fOnlyIfSelected);
        }

        private void UpdateTreeViewSelectionStateAndSetIsExpanded(TreeListView _treeView, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            foreach (TreeListViewItem tvi in _treeView.Items)
            {
                UpdateTreeViewItemSelectionStateAndSetIsExpanded(tvi, _fnIsExpanded, _fOnlyIfSelected);
            }
        }

        /// <summary>
        /// Copies each device's IsSelected flag onto its tree item and applies the expand rule
        /// recursively. It returns the final IsExpanded so the caller can propagate it upward.
        /// </summary>
        private bool UpdateTreeViewItemSelectionStateAndSetIsExpanded(TreeListViewItem _tvi, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            if (IsTreeViewItemTypeOfDaliBaseDevice(_tvi))
            {
                bool fIsSelected = GetIsSelectedFromCorrespondigDevice(_tvi);
                _tvi.IsItemSelected = fIsSelected;
            }

            bool fIsExpanded = _tvi.IsExpanded;
            if (_fnIsExpanded.HasValue)
            {
                if (fIsExpanded != _fnIsExpanded.Value)
                {
                    fIsExpanded = _fnIsExpanded.Value;
                }

                // With _fOnlyIfSelected, an expand request opens only selected items. Unselected
                // ones stay collapsed unless a descendant forces them open below.
                if (_fnIsExpanded.Value && _fOnlyIfSelected && (!_tvi.IsItemSelected))
                {
                    fIsExpanded = false;
                }
            }
            // Any child that ends up expanded forces its parent open too. This keeps a deep
            // selected item visible after a reload.
            foreach (TreeListViewItem tviChild in _tvi.Items)
            {
                if (UpdateTreeViewItemSelectionStateAndSetIsExpanded(tviChild, _fnIsExpanded, _fOnlyIfSelected))
                {
                    if (!fIsExpanded)
                    {
                        fIsExpanded = true;
                    }
                }
            }
            _tvi.IsExpanded = fIsExpanded;

            return fIsExpanded;
        }


        #region Events 

        private void OnTvDevices_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (sender is TreeListView)
            {
                if (e.OldValue != null)
                {
                    var tviOldValue = e.OldValue as TreeListViewItem;
                    if (tviOldValue != null)
                    {
                        // The previously selected item's selection state is written back to its
                        // device, so the device flag follows the tree.
                        SetIsSelectedOfCorrespondigDevice(tviOldValue);
                    }
                }

                if (e.NewValue != null)
                {
                    var tviNewValue = e.NewValue as TreeListViewItem;
                    if (tviNewValue != null)
                    {
                        SetIsSelectedOfCorrespondigDevice(tviNewValue);
                    }
                }
            }
        }

        private void OnTvDevices_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (sender is TreeListView)
            {
                var tviNewValue = e.NewValue as TreeListViewItem;
                if (tviNewValue != null)
                {
                    FireEventSelectedTreeViewItemChanged(tviNewValue);
                }
            }
        } 

        private void FireEventSelectedTreeViewItemChanged(TreeListViewItem _tvi)
        {
            // Waehrend Update-Modus kein Event feuern.
            if (IsUpdating())
            {
                return;
            }

            SelectedTreeViewItemChangedEventArgs e = new SelectedTreeViewItemChangedEventArgs(_tvi);
            SelectedTreeViewItemChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Every filter change rebuilds the whole tree. This relies on Init having run, since m_log
        /// is used here.
        /// </summary>
        private void OnCbVirtualDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);
            ReloadDevicesView();
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        private void OnCmTreeViewItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            m_cmiItemEdit.Tag = null;
            m_cmiItemDeAssign.Tag = null;
            m_cmiItemDelete.Tag = null;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Tag = null;
            m_cmiItemShortAddress.Tag = null;
        }

        private void OnCmTreeViewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The same ContextMenu instance is shared by every tree item. It is closed first so it
            // can be reconfigured for the clicked item, then reopened at the end. Setting
            // e.Handled stops WPF from opening it a second time on its own.
            m_cmTviDevices.IsOpen = false;

            TreeListViewItem tviSender = sender as TreeListViewItem;
            if (tviSender == null)
            {
                e.Handled = true;
                return;
            }

            // The single devices folder gets no menu at all.
            bool fIsFolder = IsTreeViewItemTypeOfDaliSingleDevices(tviSender);
            if (fIsFolder)
            {
                e.Handled = true;
                return;
            }

            // Right-clicking an item that is not selected makes it the only selection. This way
            // the menu commands and the selection always refer to the same item.
            if (!tviSender.IsItemSelected)
            {
                bool fAddToSelection = false;
                bool fSelectAllChilds = false;
                tvVirtualDevices.Select(tviSender, fAddToSelection, fSelectAllChilds);
            }

            bool fIsFolderGroup = IsTreeViewItemTypeOfDaliGroups(tviSender);
            bool fIsDaliGroup = IsTreeViewItemTypeOfDaliGroup(tviSender);
            bool fIsDaliSingleDevice = IsTreeViewItemTypeOfDaliSingleDevice(tviSender);
            bool fIsDaliRealDeviceContainer = IsTreeViewItemTypeOfDaliRealDeviceContainer(tviSender);

            bool fIsDaliRealDeviceContainerIsNotAssigned = false;
            if (fIsDaliRealDeviceContainer)
            {
                IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(tviSender);
                if (bdDevice is IDaliRealDeviceContainer)
                {
                    IDaliRealDeviceContainer drdContainer = bdDevice as IDaliRealDeviceContainer;
                    fIsDaliRealDeviceContainerIsNotAssigned = !drdContainer.IsAssigned;
                }
            }

            // The clicked item travels to the click handlers through each menu item's Tag.
            // OnCmTreeViewItem_ContextMenuClosing clears these tags again so a stale item is never
            // reused.
            m_cmiItemEdit.Tag = tviSender;
            m_cmiItemDeAssign.Tag = tviSender;
            m_cmiItemDelete.Tag = tviSender;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Tag = tviSender;
            m_cmiItemShortAddress.Tag = tviSender;

            m_cmiItemEdit.IsEnabled = (fIsDaliGroup || fIsDaliSingleDevice || fIsDaliRealDeviceContainer);
            m_cmiItemEdit.Visibility = m_cmiItemEdit.IsEnabled ? Visibility.Visible : Visibility.Collapsed;

            m_cmiItemDeAssign.Visibility = fIsDaliGroup | fIsDaliRealDeviceContainer | fIsDaliSingleDevice ? Visibility.Visible : Visibility.Collapsed;

            m_cmiItemDelete.IsEnabled = fIsDaliRealDeviceContainerIsNotAssigned;
            m_cmiItemDelete.Visibility = fIsDaliRealDeviceContainer ? Visibility.Visible : Visibility.Collapsed;

            // The entry shows for the groups folder and for single groups. It is enabled only when
            // at least one of those groups holds a container without an assigned real device.
            bool fIsDeleteAllNotAssignedRealDeviceContainersEnabled = fIsFolderGroup | fIsDaliGroup ?
                HasNotAssignedRealDeviceContainer(tviSender) : false;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.IsEnabled = fIsDeleteAllNotAssignedRealDeviceContainersEnabled;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Visibility = fIsFolderGroup | fIsDaliGroup ? Visibility.Visible : Visibility.Collapsed;

            m_cmiItemShortAddress.IsEnabled = false;
            m_cmiItemShortAddress.Visibility = fIsDaliSingleDevice | fIsDaliRealDeviceContainer ? Visibility.Collapsed : Visibility.Collapsed;

            m_cmTviDevices.IsOpen = true;
            e.Handled = true;
        }

        private bool HasNotAssignedRealDeviceContainer(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return false;
            }

            bool fCheck = false;
            bool fIsDaliGroup = IsTreeViewItemTypeOfDaliGroup(_tvi);
            bool fIsFolderGroup = IsTreeViewItemTypeOfDaliGroups(_tvi);
            if (fIsDaliGroup)
            {
                IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(_tvi);
                if (bdDevice is IDaliGroup)
                {
                    fCheck = (bdDevice as IDaliGroup).HasNotAssignedRealDeviceContainer;
                }
            }
            else if (fIsFolderGroup)
            {
                List<IDaliGroup> liGroup = GetListOfDaliGroupsFromTreeViewItem(_tvi);
                foreach (IDaliGroup vGroup in liGroup)
                {
                    if (vGroup.HasNotAssignedRealDeviceContainer)
                    {
                        fCheck = true;
                        break;
                    }
                }
            }
            return fCheck;
        }

        private List<IDaliGroup> GetListOfDaliGroupsFromTreeViewItem(TreeListViewItem _tvi)
        {
            List<IDaliGroup> liGroup = new List<IDaliGroup>();

            if (_tvi == null)
            {
                return liGroup;
            }

            List<IDaliBaseDevice> liDevices = new List<IDaliBaseDevice>();
            if (GetDevicesFromTreeViewItem(_tvi, ref liDevices) > 0)
            {
                foreach (IDaliBaseDevice vDevices in liDevices)
                {
                    IDaliGroup vGroup = vDevices as IDaliGroup;
                    if (vGroup != null)
                    {
                        liGroup.Add(vGroup);
                    }
                }
            }

            return liGroup;
        }

        private void OnMenuItemEdit_Click(object sender, RoutedEventArgs e)
        {
            TreeListViewItem tviSource = (sender as MenuItem).Tag as TreeListViewItem;
            ICustomTreeViewItemObject obj = tviSource.Header as ICustomTreeViewItemObject;
            if (obj != null)
            {
                obj.IsEditModeActiveNodeText = true;
            }
        }

        private void OnMenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            TreeListViewItem tviSource = mi.Tag as TreeListViewItem;
            IDaliRealDeviceContainer drdContainer = GetDaliVirtualDeviceFromTreeListViewItem(tviSource) as IDaliRealDeviceContainer;
            if (drdContainer != null)
            {
                // The owning group is marked selected before the container is removed.
                // ReloadDevicesView rebuilds the tree from the devices' IsSelected flags, so the
                // group comes back selected and expanded.
                drdContainer.DaliGroup.IsSelected = true;       // mark as selected, needed when refresh
                if (m_daliVirtualDeviceManager.RemoveDaliRealDeviceContainer(drdContainer))
                {
                    ReloadDevicesView();
                }
            }
        }

        private void OnMenuItemDeleteAllNotAssignedRealDeviceContainers_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            TreeListViewItem tviSource = mi.Tag as TreeListViewItem;
            int nCount = RemoveNotAssignedDaliRealDeviceContainersFromTreeViewItem(tviSource);

            // The tree is reloaded only when at least one container was removed.
            if (nCount > 0)
            {
                ReloadDevicesView();
            }
        }

        private void OnMenuItemShortAddress_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            TreeListViewItem tviSource = mi.Tag as TreeListViewItem;
        }

        #endregion

        private static IDaliGroup GetDaliGroupFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetBaseDeviceFromTreeViewItem(_tvi) as IDaliGroup;
        }

        private static IDaliSingleDevice GetDaliSingleDeviceFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetBaseDeviceFromTreeViewItem(_tvi) as IDaliSingleDevice;
        }

        private static IDaliRealDeviceContainer GetDaliRealDeviceContainerFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetBaseDeviceFromTreeViewItem(_tvi) as IDaliRealDeviceContainer;
        }

        private static IDaliVirtualDevice GetDaliVirtualDeviceFromTreeListViewItem(TreeListViewItem _tvi)
        {
            return GetBaseDeviceFromTreeViewItem(_tvi) as IDaliVirtualDevice;
        }

        private static IDaliBaseDevice GetBaseDeviceFromTreeViewItem(TreeViewItem _tvi)
        {
            if (_tvi == null)
            {
                return null;
            }

            return GetBaseDeviceFromTreeElementTag(_tvi.Tag as TreeElementTag);
        }

        private static IDaliBaseDevice GetBaseDeviceFromTreeElementTag(TreeElementTag _tet)
        {
            if (_tet == null)
            {
                return null;
            }

            IDaliBaseDevice bdDevice = null;
            if (_tet.Device != null)
            {
                bdDevice = _tet.Device;
            }

            return bdDevice;
        }

        private int RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroup(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return 0;
            }

            int nCount = 0;

            IDaliBaseDevice bdDevice = GetBaseDeviceFromTreeViewItem(_tvi);
            if (bdDevice is IDaliGroup)
            {
                IDaliGroup daliGroup = bdDevice as IDaliGroup;
                nCount = m_daliVirtualDeviceManager.RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(daliGroup);
            }
            return nCount;
        }

        private int RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroups(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return 0;
            }

            int nCount = 0;

            List<IDaliGroup> liGroup = GetListOfDaliGroupsFromTreeViewItem(_tvi);
            // Only groups that really have unassigned containers are handed to the manager.
            List<IDaliGroup> liGroupTarget = new List<IDaliGroup>();
            foreach (var vGroup in liGroup)
            {
                if (vGroup.HasNotAssignedRealDeviceContainer)
                {
                    liGroupTarget.Add(vGroup);
                }
            }
            nCount = m_daliVirtualDeviceManager.RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(liGroupTarget);
            return nCount;
        }

        /// <summary>
        /// Only a single group or the groups folder can remove anything. Any other item returns 0,
        /// so no reload happens.
        /// </summary>
        private int RemoveNotAssignedDaliRealDeviceContainersFromTreeViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return 0;
            }

            int nCount = 0;
            bool fIsDaliGroup = IsTreeViewItemTypeOfDaliGroup(_tvi);
            bool fIsFolderGroup = IsTreeViewItemTypeOfDaliGroups(_tvi);
            if (fIsDaliGroup)
            {
                nCount = RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroup(_tvi);
            }
            else if (fIsFolderGroup)
            {
                nCount = RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroups(_tvi);
            }

            return nCount;
        }

        /// <summary>
        /// When set before Init, the flag is kept only locally. The manager receives it only on a
        /// later set.
        /// </summary>
        private void SetUseProjectedName(bool _fUseProjectedName)
        {
            m_fUseProjectedName = _fUseProjectedName;
            if (m_daliVirtualDeviceManager != null)
            {
                m_daliVirtualDeviceManager.UseProjectedName = _fUseProjectedName;
            }
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            ShowDebugMsg(e.Format, e.Obj);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }
    }
}
