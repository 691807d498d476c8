using Mvvm.Framework;
using System.ComponentModel;

namespace Dratalix.CS.Controls.SliderBox.Models
{
    /// <summary>
    /// Model of a slider with a range and unit; IsValidValue decides whether a value may be taken.
    /// </summary>
    public interface ISliderBox : IModifyable, INotifyPropertyChanged
    {
        #region Properties

        double Value { get; set; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        string Unit { get; set; }

        #endregion Properties

        bool IsValidValue(double _dValue);
    }
}
