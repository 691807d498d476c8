using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.SpinBox.ViewModels
{
    /// <summary>
    /// View model of a spin box that steps by StepWidth; increase and decrease are gated by
    /// CanIncrease and CanDecrease.
    /// </summary>
    public interface ISpinBoxViewModel : IModifyable, INotifyPropertyChanged
    {
        #region Properties

        int Value { get; set; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
        int StepWidth { get; set; }
        string Unit { get; set; }

        // Commands
        bool CanBeApplyed { get; }

        #endregion Properties

        bool CanDecrease();
        bool CanIncrease();
        void Decrease();
        void Increase();
        bool IsValidValue(int _nValue);
        void RestoreLastValidValue();
    }
}
