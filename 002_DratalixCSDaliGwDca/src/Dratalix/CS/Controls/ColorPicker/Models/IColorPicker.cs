using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using Dratalix.CS.Controls;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.ColorPicker.Models
{
    /// <summary>
    /// Model of a colour picker that tracks modification and reports changes of its colour.
    /// </summary>
    public interface IColorPicker : IModifyable, INotifyPropertyChanged
    {
        Color Color { get; set; }
    }
}
