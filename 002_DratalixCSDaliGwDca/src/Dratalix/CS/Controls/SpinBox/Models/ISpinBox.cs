using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.SpinBox.Models
{
    /// <summary>
    /// Model of a spin box holding an integer inside a range with a unit.
    /// </summary>
    public interface ISpinBox : IModifyable, INotifyPropertyChanged
    {
        #region Properties

        int Value { get; set; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
        string Unit { get; set; }

        #endregion Properties

        bool IsValidValue(int _nValue);
    }
}
