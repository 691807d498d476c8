using Dratalix.CS.Controls;
using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries the tree item that became selected; the parameterless constructor passes null, so
  /// handlers must allow a missing item.
  /// </summary>
  public class SelectedTreeViewItemChangedEventArgs : EventArgs
  {
    // member fields
    private TreeListViewItem m_tvi;

    // properties
    public TreeListViewItem TreeViewItem
    {
      get { return m_tvi; }
    }

    // constructors
    public SelectedTreeViewItemChangedEventArgs() : this(null)
    {
    }

    public SelectedTreeViewItemChangedEventArgs(TreeListViewItem _tvi)
    {      
      m_tvi = _tvi;
    }
  }
}
