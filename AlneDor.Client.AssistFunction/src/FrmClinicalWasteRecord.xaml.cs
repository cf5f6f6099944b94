/*
 * Hosts a ClinicalWasteRecordViewModel with the same close and refocus callbacks as the other
 * screens. It filters keys typed into a numeric text box in the grid, and it can replace its
 * content area with a FrmCashierReportSet view.
 */
using AlneDor.Client.OuPatient;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.AssistFunction;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.AssistFunction
{
    public partial class FrmClinicalWasteRecord : UserControl
    {
        public FrmClinicalWasteRecord()
        {
            InitializeComponent();
            DataContext = new ClinicalWasteRecordViewModel
            {
                ReturnPrewWindow = ReturnParentWindow,
                SetFocus = SetFocusOn
            };
            Loaded += (sender, e) =>
            {
                cboYear.Focus();
            };
        }

        /// <summary>
        /// 返回列表页面
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)//移除自己
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        private void SetFocusOn()
        {
            cboYear.Focus();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void dataGridNum_KeyDown(object sender, KeyEventArgs e)
        {
            // The direct cast expects this handler to be attached only to TextBox instances.
            TextBox curTxt = (TextBox)sender;

            // At 10 or more characters every key is marked handled. For example, "12345.6789"
            // already has 10 characters, so nothing more can be typed.
            if (curTxt != null && curTxt.Text.Length >= 10)
            {
                e.Handled = true;
            }

            if ((e.Key == Key.OemPeriod || e.Key == Key.Decimal) && curTxt.Text.Contains("."))
                e.Handled = true;

            // Only the top-row D0–D9 and NumPad0–NumPad9 keys fall outside this test; every other
            // key, the decimal point included, is marked handled, so typed input stays digits
            // only.
            if (e.Key < Key.D0 || (e.Key > Key.D9 && e.Key < Key.NumPad0) || e.Key > Key.NumPad9 ||
                e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                e.Handled = true;
            }
        }

        private void btnTemp_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first leaves the new view as the only child of the area.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmCashierReportSet());
            // Publishes the string 废物 under the FrmCashierReportSetViewModel key through the
            // shared aggregator.
            EventAggregator.Default.Publish("废物", "FrmCashierReportSetViewModel");
        }
    }
}
