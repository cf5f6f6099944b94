/*
 * Hosts a membership card form with its own VIPViewModel, created fresh for each control instance.
 * The constructor filters the pay-way combo and hides the level, lose, change and refund buttons
 * when the matching Global permission flag is false. The back button always runs the view model's
 * close step first. It then removes the control, asking for confirmation when IsVipBack is false.
 * Closing the settings dialog with false reloads the view model's combo data.
 */
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Toolkit;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.ViewModel.OuPatient;
using System.Data.SqlTypes;
using AlneDor.Client.Base.BaseControl;
namespace AlneDor.Client.OuPatient
{
    public partial class VIPManagement : UserControl
    {
        VIPViewModel _viewmodel = null;
        public VIPManagement()
        {
            this.InitializeComponent();
            cbbPayWay.Where = "IsActive && Code !=@0 && !IsNotModified";
            cbbPayWay.WhereArgs = new object[] { 
                   "F"//放弃
               };

            // Returning here in the designer leaves _viewmodel null and every permission-gated
            // button visible.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            // 初始化相关ViewModelCommand接口
            _viewmodel = new VIPViewModel();
            this.DataContext = _viewmodel;
            this.txtCardNo.IsOpen = false;
            //判断权限
            if(!Global.CanSetVipLevel)
            {
                btnVipLevelSet.Visibility = Visibility.Collapsed;
            }
            if(!Global.CanDeleteVipCard)
            {
                btnLose.Visibility = Visibility.Collapsed;
            }
            if(!Global.CanChangeVipCard)
            {
                btnChange.Visibility = Visibility.Collapsed;
            }
            if(!Global.CanVipChargeBack)
            {
                btnRefound.Visibility = Visibility.Collapsed;
            }
        }
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {  
            // The close step runs before the IsVipBack check, so it has already happened even if
            // the user then declines the dialog.
            _viewmodel.CloseMemberRechargeExecute();
            if (!_viewmodel.IsVipBack)
            {
                bool? r = FrmMessageBox.ShowDialog(string.Format("确定放弃给【{0}】新建会员卡？", _viewmodel.CurrentBsPatient.Name), "系统提示");
                // ShowDialog returns a bool?, and only true removes the control; false or null
                // leaves it open.
                if (r == true)
                {

                    if (this.Parent is Panel)
                    {
                        (this.Parent as Panel).Children.Remove(this);
                    }
                }
            }
            else
            {
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                }
            }
        }
        
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if ( e.Key == Key.Return )
            {
                // Enter is only marked handled here and focus stays in the card box.
                e.Handled = true;
            }
        }
        
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            FrmVIPSetting FrmVIPSetting=new FrmVIPSetting ();
            bool? r= FrmVIPSetting.ShowDialog();
            // Only an explicit false reloads the combos, while true or null leaves them as they
            // were.
            if(r==false)//取消
            {
                _viewmodel.InitComBobox();
            }
        }
        //添加制卡费项目按钮
        private void BtAddItem_Click(object sender, RoutedEventArgs e)
        {
            FrmAddItems FrmAddItems = new FrmAddItems();
            // The dialog result is ignored, so nothing is refreshed afterwards.
            FrmAddItems.ShowDialog();
        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnIntegralSet_Click(object sender, RoutedEventArgs e)
        {
        }
        private void DeducPoints_Button(object sender, RoutedEventArgs e)
        {
        }
    }
}
