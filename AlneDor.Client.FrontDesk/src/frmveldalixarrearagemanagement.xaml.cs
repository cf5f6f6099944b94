/*
 * Arrearage management screen. Each constructor creates its own FrmArrearageManageViewModel, and
 * the second one also sets IsSimple from its argument. The view model gets a callback that opens
 * the charge invoice window modally. The ckByTime check box decides whether the time and doctor
 * filters show: checking shows them with both dates set to now, and unchecking hides them and
 * widens the range to DateTime.MinValue through now. If the view model's IsChecked is true at
 * construction, the box is checked and its click handler is run directly, so the filters start
 * visible. The back button unchecks the box and removes the screen from its parent Panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;

using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using AlneDor.Config.Common;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 昆山欠费管理
    /// </summary>
    public partial class FrmVeldaLixArrearageManagement : UserControl
    {
        FrmArrearageManageViewModel vm;
        public FrmVeldaLixArrearageManagement()
        {
            InitializeComponent();
            this.DataContext = vm = new FrmArrearageManageViewModel();
            vm.OpenFrmChargeInvo = new Action(OpenFrmChargeInvo); 
            // The start picker's calendar cannot go past the moment the screen was built.
            dpSendTime.DisplayDateEnd = DateTime.Now;
            if(vm.IsChecked==true)
            {
                ckByTime.IsChecked = true;
                // Called with nulls because the handler reads only ckByTime and never uses sender
                // or e.
                ckByTime_Click(null, null);
            }
        }

        public FrmVeldaLixArrearageManagement(int isType)
        {
            InitializeComponent();
            this.DataContext = vm = new FrmArrearageManageViewModel();
            // This line is the only difference from the parameterless constructor.
            vm.IsSimple = isType;
            vm.OpenFrmChargeInvo = new Action(OpenFrmChargeInvo);
            dpSendTime.DisplayDateEnd = DateTime.Now;
            if (vm.IsChecked == true)
            {
                ckByTime.IsChecked = true;
                ckByTime_Click(null, null);
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                // Setting IsChecked in code does not raise Click, so filter visibility is not
                // changed before the control is removed.
                this.ckByTime.IsChecked = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without the time filter, loading sets the range to MinValue through now, the same
            // state the unchecked branch of ckByTime_Click sets.
            if (ckByTime.IsChecked != true)
            {
                this.dpSendTime.SelectedDate = DateTime.MinValue;
                this.dpEndSendTime.SelectedDate = DateTime.Now;
            }
        }
        /// <summary>
        /// 按时间搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckByTime_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; a null (indeterminate) value matches neither branch
            // and leaves every control as it was.
            if (ckByTime.IsChecked == true)
            {
                tbkSendTime.Visibility = Visibility.Visible;
                this.dpSendTime.Visibility = System.Windows.Visibility.Visible;
                this.tbkEndSendTime.Visibility = System.Windows.Visibility.Visible;
                this.dpEndSendTime.Visibility = System.Windows.Visibility.Visible;
                // Both ends start at the current moment, so a fresh time search covers today only.
                this.dpSendTime.SelectedDate = DateTime.Now;
                this.dpEndSendTime.SelectedDate = DateTime.Now;
                tbkDoctor.Visibility = Visibility.Visible;
                cbcDoctor.Visibility = Visibility.Visible;

            }
            else if (ckByTime.IsChecked == false)
            {
                tbkSendTime.Visibility = Visibility.Collapsed;
                this.dpSendTime.Visibility = System.Windows.Visibility.Collapsed;
                this.tbkEndSendTime.Visibility = System.Windows.Visibility.Collapsed;
                this.dpEndSendTime.Visibility = System.Windows.Visibility.Collapsed;
                // MinValue as the start leaves no lower bound on the hidden range.
                this.dpSendTime.SelectedDate = DateTime.MinValue;
                this.dpEndSendTime.SelectedDate = DateTime.Now;
                tbkDoctor.Visibility = Visibility.Collapsed;
                cbcDoctor.Visibility = Visibility.Collapsed;
            }
        }

        void OpenFrmChargeInvo()
        {
            FrmVeldaLixChargeInvo obj = new FrmVeldaLixChargeInvo();
            // ShowDialog blocks this screen until the invoice window is closed.
            obj.ShowDialog();
        }
    }
}
