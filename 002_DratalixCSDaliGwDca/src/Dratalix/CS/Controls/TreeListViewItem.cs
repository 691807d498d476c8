/*
 * Makes a tree item whose look comes from a XAML template parsed once and shared by all items, and
 * hands clicks to the owning TreeListView's own selection instead of the native one.
 * ParentTreeListView climbs the parent items to reach that tree. OnHeaderChanged moves a
 * PropertyChanged subscription from the old header object to the new one. When the header object's
 * edit flag turns on, the edit box found by name in the header template gets the focus. The key
 * and focus-loss handlers added in the constructor end the edit through EndEditNodeText.
 * IsItemSelected only swaps the Background, which the template's header border shows.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// Item of a TreeListView. Its Header holds an ICustomTreeViewItemObject, shown with the
    /// TreeListView's header template; IsItemSelected is its state in the tree's own multiple
    /// selection and highlights the header. While the header's IsEditModeActiveNodeText is set,
    /// the node text is edited in place: Enter or leaving the box stores it, Escape drops it.
    /// </summary>
    public class TreeListViewItem : TreeViewItem
    {
        #region Fields

        /// <summary>
        /// Shared by every item and parsed from sITEM_TEMPLATE by the first constructor call; later
        /// items reuse the same template object.
        /// </summary>
        private static ControlTemplate s_template;

        /// <summary>
        /// Frozen, so one instance can be shared by all selected items and used from any thread.
        /// </summary>
        private static readonly Brush s_selectedBackground = CreateSelectedBackground();

        /// <summary>
        /// The default is false; every change runs OnIsItemSelectedChanged, which sets the
        /// Background to match.
        /// </summary>
        public static readonly DependencyProperty IsItemSelectedProperty =
            DependencyProperty.Register(nameof(IsItemSelected), typeof(bool), typeof(TreeListViewItem),
                                        new FrameworkPropertyMetadata(false, OnIsItemSelectedChanged));

        #endregion Fields

        #region Properties

        public bool IsItemSelected
        {
            get { return (bool)GetValue(IsItemSelectedProperty); }
            set { SetValue(IsItemSelectedProperty, value); }
        }

        /// <summary>
        /// The tree this item belongs to, found through the parent items; null while the item is
        /// in no tree.
        /// </summary>
        public TreeListView ParentTreeListView
        {
            get
            {
                // Follows logical parents. For a child of a child of the tree, the chain is item,
                // item, TreeListView, and the loop stops at the first parent that is not a
                // TreeViewItem.
                DependencyObject parent = Parent;
                while (parent is TreeViewItem)
                    parent = ((TreeViewItem)parent).Parent;
                return parent as TreeListView;
            }
        }

        #endregion Properties

        #region Constructor

        public TreeListViewItem()
        {
            // After the first item is built, every later item skips the parse and takes the cached
            // template.
            if (s_template == null)
                s_template = (ControlTemplate)XamlReader.Parse(sITEM_TEMPLATE);

            Template = s_template;
            // GetEditTextBox looks up PART_EditNodeText in this template, so in-place editing
            // works only if the tree's header template names its edit box that way.
            HeaderTemplate = TreeListView.HeaderTemplate;
            // A Transparent background, unlike a null one, keeps the template's header border
            // hit-testable, so clicks on its empty area still reach OnMouseLeftButtonDown.
            Background = Brushes.Transparent;

            // Passing true makes these handlers run even when an inner element such as the TextBox
            // has already marked the event handled.
            AddHandler(KeyDownEvent, new KeyEventHandler(OnEditNodeText_KeyDown), true);
            AddHandler(LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnEditNodeText_LostKeyboardFocus), true);
        }

        #endregion Constructor

        #region Internal methods

        internal void InvalidateHeaderMeasure()
        {
            var cpHeader = GetTemplateChild("PART_Header") as UIElement;
            // GetTemplateChild gives null before the template is applied, and then nothing is
            // invalidated.
            cpHeader?.InvalidateMeasure();
        }

        #endregion Internal methods

        #region Overrides

        /// <summary>
        /// A click on the header does the tree's own selection instead of the native one.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            TreeListView treeListView = ParentTreeListView;
            if (treeListView == null)
            {
                // Without a tree, as for an item not yet attached, the native TreeViewItem
                // selection applies.
                base.OnMouseLeftButtonDown(e);
                return;
            }

            treeListView.SelectByUser(this);
            // MouseLeftButtonDown bubbles, so without this the ancestor items would get the same
            // click and select themselves too.
            e.Handled = true;
        }

        protected override void OnHeaderChanged(object _oldHeader, object _newHeader)
        {
            base.OnHeaderChanged(_oldHeader, _newHeader);

            // Detaching from the old header stops a replaced header object from still sending its
            // edit-mode changes to this item.
            if (_oldHeader is INotifyPropertyChanged oldObject)
                oldObject.PropertyChanged -= OnHeaderObject_PropertyChanged;
            if (_newHeader is INotifyPropertyChanged newObject)
                newObject.PropertyChanged += OnHeaderObject_PropertyChanged;
        }

        #endregion Overrides

        #region Private methods

        private static Brush CreateSelectedBackground()
        {
            var brush = new SolidColorBrush(SystemColors.HighlightColor) { Opacity = 0.35 };
            brush.Freeze();
            return brush;
        }

        private static void OnIsItemSelectedChanged(DependencyObject _d, DependencyPropertyChangedEventArgs _e)
        {
            // Only the header border shows the background; the text keeps its colour, as the
            // children inherit the item's foreground.
            var tvi = (TreeListViewItem)_d;
            // The brush is the shared 35 % highlight when true, and Transparent when false,
            // matching the constructor's start value.
            tvi.Background = (bool)_e.NewValue ? s_selectedBackground : Brushes.Transparent;
        }

        /// <summary>
        /// When edit mode starts, the edit box gets the focus once it is shown.
        /// </summary>
        private void OnHeaderObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var headerObject = sender as ICustomTreeViewItemObject;
            // Only a switch of the edit flag to true goes on. EndEditNodeText clearing the flag
            // also raises this event and returns here.
            if (headerObject == null || e.PropertyName != nameof(ICustomTreeViewItemObject.IsEditModeActiveNodeText) || !headerObject.IsEditModeActiveNodeText)
                return;

            // At Loaded priority the call runs after pending data binding and rendering work, so
            // the header template has had a chance to show the edit box before it is searched.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                TextBox tbEdit = GetEditTextBox();
                if (tbEdit != null)
                {
                    tbEdit.Focus();
                    tbEdit.SelectAll();
                }
            }));
        }

        /// <summary>
        /// Returns null before the template is applied, when there is no header template, or when
        /// the template has no TextBox of that name.
        /// </summary>
        private TextBox GetEditTextBox()
        {
            var cpHeader = GetTemplateChild("PART_Header") as ContentPresenter;
            if (cpHeader == null || HeaderTemplate == null)
                return null;

            return HeaderTemplate.FindName("PART_EditNodeText", cpHeader) as TextBox;
        }

        private void OnEditNodeText_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tbEdit = GetEditTextBox();
            // KeyDown bubbles through the ancestor items. Comparing with this item's own box stops
            // a parent item from ending its edit on keys typed in a child item's box.
            if (tbEdit == null || e.OriginalSource != tbEdit)
                return;

            if (e.Key == Key.Enter)
            {
                EndEditNodeText(tbEdit, true);
                // Marking Enter and Escape handled keeps them from bubbling on to ancestor items
                // and the tree.
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                EndEditNodeText(tbEdit, false);
                e.Handled = true;
            }
        }

        private void OnEditNodeText_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tbEdit = GetEditTextBox();
            // The same OriginalSource check as for keys, so focus leaving a nested item's box does
            // not end this item's edit.
            if (tbEdit != null && e.OriginalSource == tbEdit)
                EndEditNodeText(tbEdit, true);
        }

        private void EndEditNodeText(TextBox _tbEdit, bool _fStore)
        {
            var headerObject = Header as ICustomTreeViewItemObject;
            // The guard makes a second call a no-op. For example, if the box loses focus after
            // Escape has already ended the edit, the dropped text is not stored.
            if (headerObject == null || !headerObject.IsEditModeActiveNodeText)
                return;

            // Storing pushes the box text to the bound source. Dropping reloads the box from the
            // source, which discards the typed text.
            var bindingExpression = _tbEdit.GetBindingExpression(TextBox.TextProperty);
            if (_fStore)
                bindingExpression?.UpdateSource();
            else
                bindingExpression?.UpdateTarget();

            // This runs after the binding step. The PropertyChanged it raises carries false and is
            // ignored by OnHeaderObject_PropertyChanged.
            headerObject.IsEditModeActiveNodeText = false;
        }

        #endregion Private methods

        #region Item template

        /// <summary>
        /// Column 0 (16 px) holds the expander and row 0 the header. The children sit in row 1 of
        /// column 1, so each level is indented by 16 px. The arrow is a right-pointing triangle
        /// that turns downward while checked. Triggers collapse the children when not expanded and
        /// hide the expander, keeping its space, when there are no items. PART_Header is the name
        /// GetTemplateChild and GetEditTextBox look up.
        /// </summary>
        private const string sITEM_TEMPLATE =
@"<ControlTemplate TargetType=""TreeViewItem""
                 xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                 xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
  <Grid>
    <Grid.ColumnDefinitions>
      <ColumnDefinition Width=""16"" />
      <ColumnDefinition Width=""*"" />
    </Grid.ColumnDefinitions>
    <Grid.RowDefinitions>
      <RowDefinition Height=""Auto"" />
      <RowDefinition />
    </Grid.RowDefinitions>
    <ToggleButton x:Name=""Expander"" Grid.Column=""0"" ClickMode=""Press"" Focusable=""False""
                  IsChecked=""{Binding IsExpanded, RelativeSource={RelativeSource TemplatedParent}}"">
      <ToggleButton.Template>
        <ControlTemplate TargetType=""ToggleButton"">
          <Border Background=""Transparent"" Width=""16"" Height=""16"">
            <Path x:Name=""Arrow"" Data=""M 0 0 L 0 8 L 4 4 Z"" Fill=""Gray"" HorizontalAlignment=""Center"" VerticalAlignment=""Center"" />
          </Border>
          <ControlTemplate.Triggers>
            <Trigger Property=""IsChecked"" Value=""True"">
              <Setter TargetName=""Arrow"" Property=""Data"" Value=""M 0 0 L 8 0 L 4 4 Z"" />
            </Trigger>
          </ControlTemplate.Triggers>
        </ControlTemplate>
      </ToggleButton.Template>
    </ToggleButton>
    <Border x:Name=""Bd"" Grid.Column=""1"" Background=""{TemplateBinding Background}"" Padding=""2,1,2,1"">
      <ContentPresenter x:Name=""PART_Header"" ContentSource=""Header"" HorizontalAlignment=""Stretch"" />
    </Border>
    <ItemsPresenter x:Name=""ItemsHost"" Grid.Row=""1"" Grid.Column=""1"" />
  </Grid>
  <ControlTemplate.Triggers>
    <Trigger Property=""IsExpanded"" Value=""False"">
      <Setter TargetName=""ItemsHost"" Property=""Visibility"" Value=""Collapsed"" />
    </Trigger>
    <Trigger Property=""HasItems"" Value=""False"">
      <Setter TargetName=""Expander"" Property=""Visibility"" Value=""Hidden"" />
    </Trigger>
  </ControlTemplate.Triggers>
</ControlTemplate>";

        #endregion Item template
    }
}
