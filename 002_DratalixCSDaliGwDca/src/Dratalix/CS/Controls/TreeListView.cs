using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// TreeView of TreeListViewItems with its own multiple selection (TreeListViewItem.IsItemSelected):
    /// a click selects one item, Ctrl+click adds or removes one. The header data
    /// (ICustomTreeViewItemObject) is shown in columns; the text columns after the node text are
    /// right-aligned and have one width for all nodes.
    /// SelectedItemChanged is raised once for every item whose IsItemSelected changed (OldValue =
    /// item that left the selection, NewValue = item that joined it), SelectionChanged once per
    /// selection action with the acted-on item as NewValue.
    /// </summary>
    public class TreeListView : TreeView
    {
        #region Fields

        private static DataTemplate s_headerTemplate;

        private TreeListViewItem m_tviLastSelected;

        /// <summary>
        /// Set while this class moves the focus itself, so the native selection change that
        /// follows is not taken for a keyboard selection.
        /// </summary>
        private bool m_fIsSelectingInternally;

        #endregion Fields

        public event RoutedPropertyChangedEventHandler<object> SelectionChanged;

        #region Properties

        /// <summary>
        /// The selected items in tree order.
        /// </summary>
        public IList<TreeListViewItem> SelectedTreeViewItems
        {
            get { return GetAllItems(Items).Where(tvi => tvi.IsItemSelected).ToList(); }
        }

        /// <summary>
        /// Shared template of the item headers.
        /// </summary>
        internal static DataTemplate HeaderTemplate
        {
            get
            {
                if (s_headerTemplate == null)
                    s_headerTemplate = (DataTemplate)XamlReader.Parse(sHEADER_TEMPLATE);
                return s_headerTemplate;
            }
        }

        #endregion Properties

        #region Constructor

        public TreeListView()
        {
            Grid.SetIsSharedSizeScope(this, true);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Selects _tvi, with _fSelectAllChilds also all items below it. Without
        /// _fAddToSelection every other item leaves the selection.
        /// </summary>
        public void Select(TreeListViewItem _tvi, bool _fAddToSelection, bool _fSelectAllChilds)
        {
            var liToSelect = new List<TreeListViewItem>();
            if (_tvi != null)
            {
                liToSelect.Add(_tvi);
                if (_fSelectAllChilds)
                    liToSelect.AddRange(GetAllItems(_tvi.Items));
            }

            var liChanged = new List<TreeListViewItem>();
            if (!_fAddToSelection)
            {
                foreach (TreeListViewItem tvi in SelectedTreeViewItems.Except(liToSelect))
                {
                    tvi.IsItemSelected = false;
                    liChanged.Add(tvi);
                }
            }
            foreach (TreeListViewItem tvi in liToSelect.Where(tvi => !tvi.IsItemSelected))
            {
                tvi.IsItemSelected = true;
                liChanged.Add(tvi);
            }

            OnSelectionDone(_tvi, liChanged);
        }

        /// <summary>
        /// Lets the shared column widths shrink again to what the current nodes need, e.g. after the
        /// tree was refilled.
        /// </summary>
        public void RefreshColumnsWidth()
        {
            foreach (TreeListViewItem tvi in GetAllItems(Items))
            {
                tvi.InvalidateHeaderMeasure();
            }
            InvalidateMeasure();
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Mouse selection of an item: with Ctrl it changes only this item, else it becomes the only
        /// selected item.
        /// </summary>
        internal void SelectByUser(TreeListViewItem _tvi)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                _tvi.IsItemSelected = !_tvi.IsItemSelected;
                OnSelectionDone(_tvi, new List<TreeListViewItem> { _tvi });
            }
            else
            {
                Select(_tvi, false, false);
            }
        }

        internal static IEnumerable<TreeListViewItem> GetAllItems(ItemCollection _items)
        {
            foreach (TreeListViewItem tvi in _items.OfType<TreeListViewItem>())
            {
                yield return tvi;
                foreach (TreeListViewItem tviChild in GetAllItems(tvi.Items))
                    yield return tviChild;
            }
        }

        #endregion Internal methods

        #region Overrides

        /// <summary>
        /// The native selection follows the focus. A change that this class did not cause comes
        /// from the keyboard and selects the new item like a click; the native event itself is not
        /// passed on, the events of the own selection are.
        /// </summary>
        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            if (m_fIsSelectingInternally)
                return;

            var tvi = e.NewValue as TreeListViewItem;
            if (tvi != null)
                SelectByUser(tvi);
        }

        #endregion Overrides

        #region Private methods

        private void OnSelectionDone(TreeListViewItem _tvi, List<TreeListViewItem> _liChanged)
        {
            if (_tvi != null && !_tvi.IsKeyboardFocusWithin)
            {
                m_fIsSelectingInternally = true;
                try
                {
                    _tvi.Focus();
                }
                finally
                {
                    m_fIsSelectingInternally = false;
                }
            }

            foreach (TreeListViewItem tvi in _liChanged)
            {
                object oOld = tvi.IsItemSelected ? null : tvi;
                object oNew = tvi.IsItemSelected ? tvi : null;
                RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oOld, oNew, SelectedItemChangedEvent));
            }

            TreeListViewItem tviOld = m_tviLastSelected;
            m_tviLastSelected = _tvi;
            SelectionChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(tviOld, _tvi));
        }

        #endregion Private methods

        #region Header template

        private const string sHEADER_TEMPLATE =
@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
              xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
  <Grid>
    <Grid.ColumnDefinitions>
      <ColumnDefinition Width=""Auto"" SharedSizeGroup=""TlvNumber"" />
      <ColumnDefinition Width=""Auto"" />
      <ColumnDefinition Width=""*"" />
      <ColumnDefinition Width=""Auto"" SharedSizeGroup=""TlvText1"" />
      <ColumnDefinition Width=""Auto"" SharedSizeGroup=""TlvText2"" />
      <ColumnDefinition Width=""Auto"" SharedSizeGroup=""TlvState"" />
    </Grid.ColumnDefinitions>
    <TextBlock Grid.Column=""0"" Text=""{Binding OptionalNumber}"" Margin=""0,0,4,0"" VerticalAlignment=""Center"" />
    <Image x:Name=""NodeImage"" Grid.Column=""1"" Source=""{Binding NodeImage}"" Width=""16"" Height=""16"" Margin=""0,0,4,0"" />
    <StackPanel Grid.Column=""2"" Orientation=""Horizontal"">
      <TextBlock x:Name=""NodeText"" Text=""{Binding NodeText}"" VerticalAlignment=""Center"" />
      <TextBox x:Name=""PART_EditNodeText"" Text=""{Binding NodeText, UpdateSourceTrigger=Explicit}"" MinWidth=""80"" Visibility=""Collapsed"" />
      <TextBlock Text=""{Binding OptionalNodeText}"" Margin=""6,0,0,0"" VerticalAlignment=""Center"" />
    </StackPanel>
    <TextBlock Grid.Column=""3"" Text=""{Binding OptionalText1}"" Margin=""12,0,0,0"" VerticalAlignment=""Center"" />
    <TextBlock Grid.Column=""4"" Text=""{Binding OptionalText2}"" ToolTip=""{Binding OptionalText2ToolTip}"" Margin=""12,0,0,0"" VerticalAlignment=""Center"" />
    <ContentPresenter x:Name=""StateViewbox"" Grid.Column=""5"" Content=""{Binding OptionalViewbox}"" Width=""16"" Height=""16"" Margin=""12,0,2,0""
                      RenderTransformOrigin=""0.5,0.5"">
      <ContentPresenter.RenderTransform>
        <RotateTransform />
      </ContentPresenter.RenderTransform>
    </ContentPresenter>
  </Grid>
  <DataTemplate.Triggers>
    <DataTrigger Binding=""{Binding NodeImageDoBlink}"" Value=""True"">
      <DataTrigger.EnterActions>
        <BeginStoryboard x:Name=""Blink"">
          <Storyboard>
            <DoubleAnimation Storyboard.TargetName=""NodeImage"" Storyboard.TargetProperty=""Opacity""
                             From=""1"" To=""0.1"" Duration=""0:0:0.5"" AutoReverse=""True"" RepeatBehavior=""Forever"" />
          </Storyboard>
        </BeginStoryboard>
      </DataTrigger.EnterActions>
      <DataTrigger.ExitActions>
        <StopStoryboard BeginStoryboardName=""Blink"" />
      </DataTrigger.ExitActions>
    </DataTrigger>
    <DataTrigger Binding=""{Binding OptionalViewboxDoRotate}"" Value=""True"">
      <DataTrigger.EnterActions>
        <BeginStoryboard x:Name=""Rotate"">
          <Storyboard>
            <DoubleAnimation Storyboard.TargetName=""StateViewbox"" Storyboard.TargetProperty=""(UIElement.RenderTransform).(RotateTransform.Angle)""
                             From=""0"" To=""360"" Duration=""0:0:1.5"" RepeatBehavior=""Forever"" />
          </Storyboard>
        </BeginStoryboard>
      </DataTrigger.EnterActions>
      <DataTrigger.ExitActions>
        <StopStoryboard BeginStoryboardName=""Rotate"" />
      </DataTrigger.ExitActions>
    </DataTrigger>
    <DataTrigger Binding=""{Binding IsEditModeActiveNodeText}"" Value=""True"">
      <Setter TargetName=""NodeText"" Property=""Visibility"" Value=""Collapsed"" />
      <Setter TargetName=""PART_EditNodeText"" Property=""Visibility"" Value=""Visible"" />
    </DataTrigger>
  </DataTemplate.Triggers>
</DataTemplate>";

        #endregion Header template
    }
}
