// Stand-in for the MvvmFramework library's RelayCommand, which no registry serves: the one
// constructor the view models call, nothing more.
using System;
using System.Windows.Input;

namespace MvvmFramework.Command
{
    /// <summary>
    /// A command that runs an action. It can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
