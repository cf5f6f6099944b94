/*
 * Hosts an AttendanceViewModel, gives it a callback that detaches this control from a parent Panel
 * and one that refocuses the year combo, and numbers the grid rows as they load.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.AssistFunction;

namespace AlneDor.Client.AssistFunction
{
    public partial class FrmAttendanceRecord : UserControl
    {
        public FrmAttendanceRecord()
        {
            InitializeComponent();
            DataContext = new AttendanceViewModel
            {
                ReturnPrewWindow = ReturnParentWindow,
                SetFocus = SetFocusOn
            };
            // The handler is attached in code, so every row the grid loads gets its header set by
            // DataGridSoftware_LoadingRow.
            datagridLoad.LoadingRow += DataGridSoftware_LoadingRow;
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


        /// <summary>
        /// 设置行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridSoftware_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so adding 1 numbers rows from 1: the row at index 0 shows 1
            // and the row at index 4 shows 5.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
