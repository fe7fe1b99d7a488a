// Stand-in for Prism.Forms (Prism.Commands): DelegateCommand, written from the app's callers.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Runs delegates without Prism's ObservesProperty or ObservesCanExecute;
    /// DelegateCommand&lt;T&gt; allows value types, which Prism rejects, and turns a parameter of
    /// another type into default or false.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        readonly Action _esegui;
        readonly Func<bool> _puoEseguire;

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
        {
            _esegui = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _puoEseguire = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute() => _esegui();

        public bool CanExecute() => _puoEseguire?.Invoke() ?? true;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        void ICommand.Execute(object parameter) => Execute();

        bool ICommand.CanExecute(object parameter) => CanExecute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _esegui;
        readonly Func<T, bool> _puoEseguire;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            _esegui = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _puoEseguire = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(T parameter) => _esegui(parameter);

        public bool CanExecute(T parameter) => _puoEseguire?.Invoke(parameter) ?? true;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        void ICommand.Execute(object parameter) => Execute(parameter is T valore ? valore : default);

        bool ICommand.CanExecute(object parameter) => parameter == null || parameter is T ? CanExecute(parameter == null ? default : (T)parameter) : false;
    }
}
