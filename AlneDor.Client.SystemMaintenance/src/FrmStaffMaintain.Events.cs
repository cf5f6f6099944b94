using System.Windows;
using System.Windows.Input;
using AlneDor.Model;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 账号管理：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmStaffMaintain
    {
        /// <summary>
        /// 界面加载后读取职称、角色、地点等列表，并把员工表格交给视图模型
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _FrmStaffMaintainViewModel.UcFrmStaffMaintainLoadedCommand.Execute(DG_user);
        }

        /// <summary>
        /// 单击员工记录后读取其信息（先把单击的记录设为当前员工）；单击表头、滚动条或空白处不读取
        /// </summary>
        private void DG_user_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DG_user.SelectedItem == null || !(System.Windows.Controls.ItemsControl.ContainerFromElement(DG_user, e.OriginalSource as DependencyObject) is System.Windows.Controls.DataGridRow))
                return;
            _FrmStaffMaintainViewModel.SelectedUser = DG_user.SelectedItem as BsUser;
            _FrmStaffMaintainViewModel.DrgUserInfoMouseClickCommand.Execute(null);
        }

        /// <summary>
        /// 登录账号、手机号码失去焦点时校验，参数为该项的标题
        /// </summary>
        private void txtUserName_LostFocus(object sender, RoutedEventArgs e)
        {
            _FrmStaffMaintainViewModel.TxtUserNameLostFocusCommand.Execute((sender as FrameworkElement).Tag);
        }

        /// <summary>
        /// 双击照片上传员工照片
        /// </summary>
        private void imgPhoto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
                _FrmStaffMaintainViewModel.UpPhotoMouseDoubleClickCommand.Execute(sender);
        }
    }
}
