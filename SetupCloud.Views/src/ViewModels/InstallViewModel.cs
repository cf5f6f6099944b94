using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SetupCloud.ViewModels
{
    /// <summary>
    /// 安装向导的视图模型：注册得到的客户标识、安装路径、是否可以安装，以及取消安装
    /// </summary>
    public class InstallViewModel : INotifyPropertyChanged
    {
        private string _installDirectory = string.Empty;
        private bool _isCanExeInstallCommand;

        public InstallViewModel()
        {
            CancelCommand = new CancelInstallCommand();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 注册后平台给出的客户标识，安装完成时写入程序配置的 FRAMEWORK_LINK_KEY
        /// </summary>
        public string KeyValue { get; set; }

        /// <summary>
        /// 安装路径
        /// </summary>
        public string InstallDirectory
        {
            get { return _installDirectory; }
            set
            {
                _installDirectory = value;
                OnPropertyChanged("InstallDirectory");
            }
        }

        /// <summary>
        /// 注册信息已提交，可以安装
        /// </summary>
        public bool IsCanExeInstallCommand
        {
            get { return _isCanExeInstallCommand; }
            set
            {
                _isCanExeInstallCommand = value;
                OnPropertyChanged("IsCanExeInstallCommand");
            }
        }

        /// <summary>
        /// 取消安装：结束安装向导
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private class CancelInstallCommand : ICommand
        {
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
                if (Application.Current != null)
                    Application.Current.Shutdown();
            }
        }
    }
}
