using System;
using System.Windows.Input;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 视图模型命令，参数为object
    /// </summary>
    public class ViewModelCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="execute">执行方法</param>
        /// <param name="canExecute">是否可执行</param>
        public ViewModelCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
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
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// 执行
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
