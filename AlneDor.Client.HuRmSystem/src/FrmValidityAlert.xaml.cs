/*
 * Shows the validity alert screen, backed by a view model that can ask the control to close by
 * removing it from its parent panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// FrmValidityAlert.xaml 的交互逻辑
    /// </summary>
    public partial class FrmValidityAlert : UserControl
    {
        public FrmValidityAlert()
        {
            InitializeComponent();
            this.Loaded += (sender, e) =>
            {
                // A new view model is created and bound on every Loaded event, so adding the
                // control back into the tree replaces the previous DataContext.
                FrmValidityAlertViewModel frmValidityAlertViewModel = new FrmValidityAlertViewModel();
                frmValidityAlertViewModel.ReturnPrewWindow = ReturnParentWindow;
                this.DataContext = frmValidityAlertViewModel;
            };
        }

        /// <summary>
        /// Only a Panel parent is handled; in other hosts the button does nothing.
        /// </summary>
        void BtnRetrurn_Click(object sender, RoutedEventArgs e)
        {
            // 如果父节点是面板，则将本窗体移除出容器面板
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);

            }
        }

        void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
