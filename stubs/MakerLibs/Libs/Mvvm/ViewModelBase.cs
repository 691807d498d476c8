// Stand-in for ViewModelBase of the maker's MVVM library (Mvvm.Framework), which can't be had here.
// Base of view models: raises PropertyChanged for the sender and event arguments a subclass passes.
using System.ComponentModel;

namespace Mvvm.Framework
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(object _sender, PropertyChangedEventArgs _e)
        {
            PropertyChanged?.Invoke(_sender, _e);
        }
    }
}
