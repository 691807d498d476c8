using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Controls
{
    /// <summary>
    /// The debug panel in the bottom row of DaliGwDcaUI. The main UI only ever hides it
    /// (ShowDebugControls(false)).
    /// </summary>
    public partial class DebugControl : UserControl
    {
        public DebugControl()
        {
            this.InitializeComponent();
        }

        public void Hide()
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
