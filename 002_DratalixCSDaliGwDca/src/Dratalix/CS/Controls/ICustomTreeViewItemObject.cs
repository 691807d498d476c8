using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;


namespace Dratalix.CS.Controls
{
    /// <summary>
    /// Data shown by one node of the custom tree view; the view is told of changes through
    /// PropertyChanged.
    /// </summary>
    public interface ICustomTreeViewItemObject
    {
        string OptionalNumber { get; set; }
        ImageSource NodeImage { get; set; }
        bool NodeImageDoBlink { get; set; }
        string NodeText { get; set; }
        string OptionalText1 { get; set; }
        string OptionalText2 { get; set; }
        string OptionalText2ToolTip { get; set; }
        Viewbox OptionalViewbox { get; set; }
        bool OptionalViewboxDoRotate { get; set; }
        bool IsEditableNodeText { get; set; }
        bool IsEditModeActiveNodeText { get; set; }
        object Tag { get; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
