/*
 * Lists invoices on the view model shared through OuChargeInvoiceManager.Instance, so filter state
 * and results outlive each control. Constructors sync the 结账 button and the by-time filter to that
 * model, and the patid constructor also presets patient and end time and searches. Loading sets
 * the date range and searches, unloading clears the model, and the by-time and 取消结账 boxes switch
 * which fields and columns show.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmNewistally : System.Windows.Controls.UserControl
    {
        FrmNewistallyViewModel vm;
        public FrmNewistally()
        {
            InitializeComponent();
            // vm and DataContext point at the same shared instance, so values such as IsChecked
            // and IsCheckedtally come from whichever screen last used it.
            vm = OuChargeInvoiceManager.Instance.FrmNewistallyViewModel;
            this.DataContext = OuChargeInvoiceManager.Instance.FrmNewistallyViewModel;
            // DisplayDateEnd stops the calendar from offering dates after today.
            dpSendTime.DisplayDateEnd = DateTime.Now;
            // The shared model may still show settled invoices (取消结账 ticked): 结账 stays off then.
            btnBalance.IsEnabled = !vm.IsCheckedtally;
            // ckByTime_Click is called directly with null arguments because it only reads
            // ckByTime; setting IsChecked in code does not raise Click.
            if (vm.IsChecked == true)
            {
                ckByTime.IsChecked = true;
                ckByTime_Click(null,null);
            }
        }

        public FrmNewistally(int patid)
        {
            InitializeComponent();
            vm = OuChargeInvoiceManager.Instance.FrmNewistallyViewModel;
            this.DataContext = OuChargeInvoiceManager.Instance.FrmNewistallyViewModel;
            // The patient and end time are written before SearchExecute so the first search
            // already uses them.
            vm.ArrearageInvoiceInfo.Patid = patid;
            vm.ArrearageInvoiceInfo.EndTime = System.DateTime.Now;
            vm.SearchExecute(null);
            dpSendTime.DisplayDateEnd = DateTime.Now;
            btnBalance.IsEnabled = !vm.IsCheckedtally;
            if (vm.IsChecked == true)
            {
                ckByTime.IsChecked = true;
                ckByTime_Click(null, null);
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                ckByTime.IsChecked = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        #region 点击查看按钮
        /// <summary>
        /// Each click clears LayoutRootContent before adding a new FrmBeforeHistory, so only one
        /// history view is ever inside it.
        /// </summary>
        private void btnFrmBeforeHistory_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new FrmBeforeHistory());
        }
        #endregion

        private void dpSendTime_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void dpEndSendTime_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        #region 窗体加载
        /// <summary>
        /// 窗体加载
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // On load, unless the by-time filter is on, the start date is set to the earliest possible
            // value and the end to now, so the range covers every record; with the filter on, its own
            // range is set again, as unloading replaced the conditions.
            if (ckByTime.IsChecked != true)
            {
                dpSendTime.SelectedDate = DateTime.MinValue;
                dpEndSendTime.SelectedDate = DateTime.Now;
            }
            else
            {
                ckByTime_Click(null, null);
            }
            // The search runs after the date pickers are set, so it sees the range chosen above.
            vm.SearchCommand.Execute(null);
        }

        /// <summary>
        /// 离开时清空查询条件与结果（共用的视图模型不再带着某个病人）
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlUnLoadedCommand.Execute(null);
        }
        #endregion

        /// <summary>
        /// 选定日期后按新的时间段查询
        /// </summary>
        private void dpTime_CalendarClosed(object sender, RoutedEventArgs e)
        {
            vm.SearchCommand.Execute(null);
        }

        /// <summary>
        /// Ticked: the date pickers and doctor selector appear and both dates become now. Unticked:
        /// they are hidden, start goes to DateTime.MinValue and end to now, the same all-records
        /// range Loaded uses. A null IsChecked matches neither branch and changes nothing. No
        /// search runs here.
        /// </summary>
        private void ckByTime_Click(object sender, RoutedEventArgs e)
        {
            if (ckByTime.IsChecked == true)
            {
                tbkSendTime.Visibility = Visibility.Visible;
                dpSendTime.Visibility = Visibility.Visible;
                tbkEndSendTime.Visibility = Visibility.Visible;
                dpEndSendTime.Visibility = Visibility.Visible;
                dpSendTime.SelectedDate = DateTime.Now;
                dpEndSendTime.SelectedDate = DateTime.Now;
                this.tbkDoctor.Visibility = Visibility.Visible;
                this.cbcDoctor.Visibility = Visibility.Visible;
            }
            else if (ckByTime.IsChecked == false)
            {
                tbkSendTime.Visibility = Visibility.Collapsed;
                dpSendTime.Visibility = Visibility.Collapsed;
                tbkEndSendTime.Visibility = Visibility.Collapsed;
                dpEndSendTime.Visibility = Visibility.Collapsed;
                dpSendTime.SelectedDate = DateTime.MinValue;
                dpEndSendTime.SelectedDate = DateTime.Now;
                this.tbkDoctor.Visibility = Visibility.Collapsed;
                this.cbcDoctor.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 取消结账
        /// </summary>
        private void checktallye_Click(object sender, RoutedEventArgs e)
        {
            // Only an explicit false takes this branch; true or a null IsChecked shows the
            // CheckTime1 and TallyCancelOperName1 columns and disables 结账. Both branches search
            // again so the list matches the new mode.
            if (checktally.IsChecked == false)
            {
                this.CheckTime1.Visibility = Visibility.Collapsed;
                this.TallyCancelOperName1.Visibility = Visibility.Collapsed;
                btnBalance.IsEnabled = true;
                vm.SearchExecute(null);
            }
            else
            {
                this.CheckTime1.Visibility = Visibility.Visible;
                this.TallyCancelOperName1.Visibility = Visibility.Visible;
                btnBalance.IsEnabled = false;
                vm.SearchExecute(null);
            }
        }
    }
}
