using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Common
{
    /// <summary>
    /// ICommand over an action taking the command parameter as T. A parameter of another type
    /// (e.g. a string from XAML for an enum) is converted through T's TypeConverter.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(ToT(parameter));
        }

        public void Execute(object parameter)
        {
            _execute(ToT(parameter));
        }

        private static T ToT(object parameter)
        {
            if (parameter == null)
                return default(T);
            if (parameter is T t)
                return t;
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(parameter);
        }
    }
}
