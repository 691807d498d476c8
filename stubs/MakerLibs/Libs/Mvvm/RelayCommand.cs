// Stand-in for RelayCommand of the maker's MVVM library (Mvvm.Framework), which can't be had here.
// A command built from two delegates: Execute runs the action, CanExecute asks the predicate.
using System;

namespace Mvvm.Framework
{
    public class RelayCommand : CommandBase
    {
        private readonly Action<object> m_execute;
        private readonly Predicate<object> m_canExecute;

        public RelayCommand(Action<object> _execute, Predicate<object> _canExecute)
        {
            m_execute    = _execute;
            m_canExecute = _canExecute;
        }

        public override bool CanExecute(object _parameter)
        {
            return m_canExecute(_parameter);
        }

        public override void Execute(object _parameter)
        {
            m_execute(_parameter);
        }
    }
}
