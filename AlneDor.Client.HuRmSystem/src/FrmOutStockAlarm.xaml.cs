/*
 * Shows the below-minimum stock warning list through FrmOutStockAlarmViewModel and closes it from
 * either a Panel or a Window host. The view model is created and wired on Loaded rather than in
 * the constructor. Its _isOpen flag is set true there and false on each path that removes or
 * closes the control. Closing from a Window first runs the search command, and the export path
 * asks for confirmation when the warning list is empty.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.MvvmFrame.Auxiliary;
using Microsoft.Win32;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using System.Windows.Controls.Primitives;

namespace AlneDor.Client.HuRmSystem
{
    public partial class FrmOutStockAlarm : UserControl
    {
        FrmOutStockAlarmViewModel frmOutStockViewModel;

        public FrmOutStockAlarm()
        {
            InitializeComponent();
            // Loaded can fire again when the control re-enters the visual tree, and each time a
            // new view model replaces both the DataContext and the field used by the handlers.
            this.Loaded += (sender, e) =>
            {
                frmOutStockViewModel = new FrmOutStockAlarmViewModel();
                frmOutStockViewModel.ReturnPrewWindow = ReturnParentWindow;
                frmOutStockViewModel.ExportAndClose = ExportAndClose;
                frmOutStockViewModel.ReSetubsItem = ReSetItem;
                frmOutStockViewModel._isOpen = true;
                this.DataContext = frmOutStockViewModel;
            };
        }
        /// <summary>
        /// 返回按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                frmOutStockViewModel._isOpen = false;
            }
            else if (this.Parent is Window)
            {
                // The search runs before the window closes, and _isOpen is cleared only after the
                // close.
                frmOutStockViewModel.SearchCommand.Execute(null);
                (this.Parent as Window).Close();
                frmOutStockViewModel._isOpen = false;
            }
        }
        /// <summary>
        /// 返回父类 关闭选项卡
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                frmOutStockViewModel._isOpen = false;
            }
        }

        private void ExportAndClose()
        {
            // A null or empty list means nothing was selected, so the user must confirm leaving; a
            // false answer keeps the control open.
            if (frmOutStockViewModel.UspHuStoreUnderLineWarningQryList == null ||
                frmOutStockViewModel.UspHuStoreUnderLineWarningQryList.Count==0)
            {
                var result = FrmMessageBox.ShowDialog(string.Format("没有选中任何项目，是否退出导入？"), "系统提示");
                if (result == false)
                    return;
            }
            // Only a Panel host is removed here; in a Window host the control stays open.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                frmOutStockViewModel._isOpen = false;
            }
        }

        private void ReSetItem()
        {
            ubsItemId.ItemID = 0;
        }

        private void ItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            ubsItemId.TextChanged();
            frmOutStockViewModel.BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }
    }
}
