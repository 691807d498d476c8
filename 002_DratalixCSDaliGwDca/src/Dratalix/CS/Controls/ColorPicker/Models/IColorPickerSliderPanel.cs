using Mvvm.Framework;
using System.ComponentModel;

namespace Dratalix.CS.Controls.ColorPicker.Models
{
    /// <summary>
    /// Model of one slider panel in the colour picker with a title, text and value.
    /// </summary>
    public interface IColorPickerSliderPanel : IModifyable, INotifyPropertyChanged
    {
        string Text { get; set; }
        string Title { get; set; }
        double Value { get; set; }
    }
}
