using System.Windows;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 系统维护主页面：打开选中的模块
    /// </summary>
    public partial class FrmMaintenanceIndex
    {
        /// <summary>
        /// 功能按钮事件：按模块的类名创建界面，放进内容区；模块为窗口时以对话框打开
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent.Children.Clear();
            FrameworkElement element = sender as FrameworkElement;
            DisplayModule module = element == null ? null : element.DataContext as DisplayModule;
            if (module == null)
                return;
            FrameworkElement control = RoleModuleTreeHelper.SelectFrameworkElement(module.EntityName);
            if (control == null)
                return;
            if (control.DataContext is ViewModelBase)
            {
                (control.DataContext as ViewModelBase).MenuId = module.MenuId;
                (control.DataContext as ViewModelBase).HelpAddress = module.HelpAddress;
            }
            if (control is Window)
                (control as Window).ShowDialog();
            else
                LayoutRootContent.Children.Add(control);
        }
    }
}
