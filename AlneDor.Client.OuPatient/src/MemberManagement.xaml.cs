/*
 * Hosts a form bound to the view model shared through ViewModelManager.Instance.RGViewModel, with
 * a pay-way combo filtered at construction time. The back button runs the view model's close
 * command and then detaches the control from its parent panel. Pressing Enter in the card number
 * box moves focus to the amount box.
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
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class MemberManagement : UserControl
    {
        NewRegViewModel _viewmodel = null;
        public MemberManagement()
        {
            this.InitializeComponent();
            // The @0 placeholder takes the first WhereArgs entry, so active entries with code "F"
            // are left out.
            cbbPayWay.Where = "IsActive and Code !=@0 and !IsNotModified";
            cbbPayWay.WhereArgs = new object[] {
                   "F"
               };
            // In the designer the constructor returns early, leaving _viewmodel null and
            // DataContext unset.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;
            _viewmodel = ViewModelManager.Instance.RGViewModel;
            // 初始化相关ViewModelCommand接口
            this.DataContext = _viewmodel;
            this.txtCardNo.IsOpen = false;
        }
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            _viewmodel.CloseMemberRechargeCommand.Execute(null);
            // Removal happens only when the parent is a Panel; any other parent keeps the control
            // in place after the close command has run.
            if ((this.Parent is Panel))
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if ( e.Key == Key.Return )
            {
                this.txtAmount.Focus();
                e.Handled = true;
            }
        }
    }
}
