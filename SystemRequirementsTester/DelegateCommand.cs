using System;
using System.Windows;
using System.Windows.Input;

namespace SystemRequirementsTester
{
    /// <summary>
    /// A command that calls the given delegates. Its buttons ask again whether it can execute
    /// whenever WPF suggests it, and after <see cref="RaiseExecuteChanged"/>.
    /// </summary>
    internal class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }

        /// <summary>
        /// May be called from any thread: the buttons are asked again on the UI thread, once the
        /// calls queued before have run.
        /// </summary>
        public void RaiseExecuteChanged()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
        }
    }
}
