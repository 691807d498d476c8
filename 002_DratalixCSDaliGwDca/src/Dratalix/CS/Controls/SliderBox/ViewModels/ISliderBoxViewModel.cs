using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.SliderBox.ViewModels
{
    /// <summary>
    /// View model of a slider box; it checks whole number values and can fall back to the last
    /// valid value.
    /// </summary>
    public interface ISliderBoxViewModel : IModifyable, INotifyPropertyChanged
    {
        #region Properties

        double Value { get; set; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        string Unit { get; set; }

        double TextBoxWidth { get; set; }

        // Commands
        bool CanBeApplyed { get; }

        #endregion Properties

        bool IsValidValue(int _nValue);
        void RestoreLastValidValue();
    }
}
