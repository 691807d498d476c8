// Stand-in for CommandBase of the maker's MVVM library (Mvvm.Framework), which can't be had here.
// A WPF command whose subclasses decide CanExecute and Execute; WPF asks CanExecute again whenever its
// CommandManager suggests a requery.
using System;
using System.Windows.Input;

namespace Mvvm.Framework
{
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract bool CanExecute(object _parameter);

        public abstract void Execute(object _parameter);
    }
}
