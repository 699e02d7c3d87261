using System;
using System.Windows.Input;

namespace DeepL.ViewModels.Helper
{
    /// <summary>
    /// A command that can always execute and runs the given action.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Action execute;

        public SimpleCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }
}
