using System;
using System.Windows.Input;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 中继命令，参数为object
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="execute">执行方法</param>
        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// 可执行状态变更
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// 是否可执行
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// 执行
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }

    /// <summary>
    /// 中继命令，参数为T（如EventInformation&lt;RoutedEventArgs&gt;）
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="execute">执行方法</param>
        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// 可执行状态变更
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// 是否可执行
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// 执行（参数不是T时传默认值）
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter is T ? (T)parameter : default(T));
        }
    }
}
