using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 登录视图模型：输入用户编码后列出可登录的科室，登录成功后打开主窗口并关闭登录窗口
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private string _userCode = string.Empty;
        private List<ViewName> _lstViewName = new List<ViewName>();
        private ViewName _selectedViewName;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginViewModel()
        {
            LoginCommand = new ViewModelCommand(parameter => LoginExecute(parameter as PasswordBox));
            ExitCommand = new ViewModelCommand(parameter =>
            {
                // 关闭登录窗口，由窗口的关闭事件询问是否退出
                if (LoginWindow != null) LoginWindow.Close();
            });
        }

        #region 属性

        /// <summary>
        /// 登录窗口
        /// </summary>
        public Window LoginWindow { get; set; }

        /// <summary>
        /// 登录成功后打开主窗口
        /// </summary>
        public Action OpenAction { get; set; }

        /// <summary>
        /// 用户编码（登录名）：改变时重新取可登录的科室
        /// </summary>
        public string UserCode
        {
            get { return _userCode; }
            set
            {
                if (SetProperty(ref _userCode, value))
                    LoadViewName();
            }
        }

        /// <summary>
        /// 可登录的科室
        /// </summary>
        public List<ViewName> LstViewName
        {
            get { return _lstViewName; }
            set { SetProperty(ref _lstViewName, value); }
        }

        /// <summary>
        /// 选中的登录科室
        /// </summary>
        public ViewName SelectedViewName
        {
            get { return _selectedViewName; }
            set { SetProperty(ref _selectedViewName, value); }
        }

        /// <summary>
        /// 登录（参数为密码框）
        /// </summary>
        public ICommand LoginCommand { get; private set; }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand ExitCommand { get; private set; }

        #endregion

        #region 方法

        /// <summary>
        /// 取用户可登录的科室，默认选用户所属科室
        /// </summary>
        private void LoadViewName()
        {
            BsUser user = string.IsNullOrWhiteSpace(UserCode) ? null : LoginServices.GetUserInfo(UserCode.Trim());
            if (user == null || user.ID == 0)
            {
                LstViewName = new List<ViewName>();
                SelectedViewName = null;
                return;
            }
            LstViewName = LoginServices.GetLocHouseRoomName(user.ID);
            SelectedViewName = LstViewName.FirstOrDefault(t => t.ID == user.LocationId) ?? LstViewName.FirstOrDefault();
        }

        /// <summary>
        /// 登录：验证用户与密码，填写当前用户信息后打开主窗口
        /// </summary>
        private void LoginExecute(PasswordBox pbxPwd)
        {
            string password = pbxPwd == null ? string.Empty : pbxPwd.Password;
            if (string.IsNullOrWhiteSpace(UserCode))
            {
                AlneDor.Toolkit.MessageBox.Show("请输入用户名！", "系统提示");
                return;
            }
            if (SelectedViewName == null)
            {
                // 用户不存在或已停用时没有可选的科室
                AlneDor.Toolkit.MessageBox.Show(LstViewName == null || LstViewName.Count == 0 ? "用户名或密码错误！" : "请选择登录科室！", "系统提示");
                return;
            }
            BsUser user = LoginServices.Login(UserCode.Trim(), password, SelectedViewName.ID);
            if (user == null)
            {
                AlneDor.Toolkit.MessageBox.Show("用户名或密码错误！", "系统提示");
                return;
            }
            if (OpenAction != null) OpenAction();
            // 主窗口已打开（成为程序的主窗口）才关闭登录窗口
            if (LoginWindow != null && Application.Current.MainWindow != LoginWindow)
                LoginWindow.Close();
        }

        #endregion
    }
}
