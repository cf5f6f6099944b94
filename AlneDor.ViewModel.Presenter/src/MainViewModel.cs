using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 主窗口视图模型：当前用户的一级模块，打开模块界面（其事件聚合器由前台首页订阅）
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private List<DisplayModule> _lstDisplayModule;
        private object _layoutDisplayContent;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainViewModel()
        {
            LstDisplayModule = RoleModuleTreeHelper.GetListDisplayModule(UserProfiles.CurrentAuthority == null ? null : UserProfiles.CurrentAuthority.ToList());
            OpenModuleCommand = new ViewModelCommand(parameter => OpenModule(parameter as DisplayModule));
            // 网络预约挂号同挂号(预约)，要有其编辑权限
            DealWebPreRegCommand = new ViewModelCommand(parameter =>
            {
                if (IsCanAccessThisModule("前台咨询", "挂号(预约)", "编辑"))
                    ShowDialog("AlneDor.MainWindow.FrmDealWebPreReg");
                else
                    AlneDor.Client.Base.FrmMessageRemind.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
            });
            AppearanceSettingsCommand = new ViewModelCommand(parameter => ShowDialog("AlneDor.MainWindow.AppearanceSettingsWindow"));
        }

        #region 属性

        /// <summary>
        /// 登录用户信息
        /// </summary>
        public string LoginUserInfo
        {
            get { return string.Format("{0}（{1}）", UserProfiles.UserName, UserProfiles.LocationName); }
        }

        /// <summary>
        /// 当前用户权限中的一级模块
        /// </summary>
        public List<DisplayModule> LstDisplayModule
        {
            get { return _lstDisplayModule; }
            set { SetProperty(ref _lstDisplayModule, value); }
        }

        /// <summary>
        /// 当前显示的模块界面
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        /// <summary>
        /// 打开模块（参数为模块）
        /// </summary>
        public ICommand OpenModuleCommand { get; private set; }

        /// <summary>
        /// 处理网络预约挂号
        /// </summary>
        public ICommand DealWebPreRegCommand { get; private set; }

        /// <summary>
        /// 外观设置
        /// </summary>
        public ICommand AppearanceSettingsCommand { get; private set; }

        #endregion

        #region 方法

        /// <summary>
        /// 按模块的类名创建界面：窗口单独显示，其他界面放入主窗口的内容区
        /// </summary>
        private void OpenModule(DisplayModule module)
        {
            if (module == null)
                return;
            // 窗口界面只开一个：已打开的提到前面
            Window open = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.GetType().FullName == module.EntityName);
            if (open != null)
            {
                if (open.WindowState == WindowState.Minimized)
                    open.WindowState = WindowState.Normal;
                open.Activate();
                return;
            }
            FrameworkElement element = RoleModuleTreeHelper.SelectFrameworkElement(module.EntityName);
            if (element == null)
            {
                AlneDor.Toolkit.MessageBox.Show(string.Format("没有找到模块【{0}】的界面", module.Title), "系统提示");
                return;
            }
            if (element is Window)
                (element as Window).Show();
            else
                LayoutDisplayContent = element;
        }

        /// <summary>
        /// 按类名打开对话窗口
        /// </summary>
        private void ShowDialog(string windowName)
        {
            Window window = RoleModuleTreeHelper.SelectWindow(windowName);
            if (window != null)
                window.ShowDialog();
        }

        #endregion
    }
}
