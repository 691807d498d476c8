using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Shown by DaliGwDca.GetDcaUi in place of the gateway screen while more than one device is
    /// selected; it only names the plug-in and asks for a single gateway.
    /// </summary>
    public partial class DcaInfoUI : UserControl
    {
        public DcaInfoUI()
        {
            this.InitializeComponent();

            lbHeadline.Text = DaliGwDca.GetAppName();
        }
    }
}
