/*
 * Salary page showing one grid row per employee, with wage-item columns and two computed totals.
 * Its WageManageViewModel, created once, supplies the wage item types, and their IsDeduct flag
 * splits them into earning and deduction columns. The grid is formatted on layout updates until an
 * EmployeeId column is found. Each committed edit of an item cell recomputes the row's 应发金额 as the
 * sum of earnings and its 实发金额 as earnings minus deductions. The column index arithmetic depends
 * on the layout built by SetDataGridHeader: id, name, earnings, 应发金额, deductions, 实发金额.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.AssistFunction;
using AlneDor.Model;

namespace AlneDor.Client.AssistFunction
{
    /// <summary>
    /// 薪资查询主页面
    /// </summary>
    public partial class FrmWageManage : UserControl
    {
        private WageManageViewModel _wageManageViewModel;
        /// <summary>
        /// FormatGrid sets this only once an EmployeeId column exists; until then every layout pass
        /// reformats the grid.
        /// </summary>
        private bool _isFormatGrid = false;
        /// <summary>
        /// 薪资查询主页面
        /// </summary>
        public FrmWageManage()
        {
            InitializeComponent();
            _wageManageViewModel = new WageManageViewModel();
            this.Loaded += (sender, e) =>
            {
                // The data context is assigned on Loaded rather than in the constructor, so
                // bindings resolve only once the control is in the tree; a later Loaded reassigns
                // the same instance.
                this.DataContext = _wageManageViewModel;
            };
        }
        /// <summary>
        /// 返回并关闭当前界面
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 设置DataGrid的列
        /// </summary>
        private void SetDataGridHeader()
        {
            GridWage.Columns.Clear();

            DataGridTextColumn employeeId = new DataGridTextColumn();
            employeeId.Header = "EmployeeId";
            employeeId.IsReadOnly = true;
            employeeId.Visibility = Visibility.Collapsed;
            GridWage.Columns.Add(employeeId);

            DataGridTextColumn employeeName = new DataGridTextColumn();
            employeeName.Header = "姓名";
            employeeName.IsReadOnly = true;
            employeeName.Width = 80;
            GridWage.Columns.Add(employeeName);

            // IsDeduct false gives the earning columns placed before 应发金额, and true gives the
            // deduction columns placed before 实发金额; GetAmount relies on this order.
            List<BSWageDetailType> lstDeductYes = _wageManageViewModel.LstBSWageDetailType.Where(m => m.IsDeduct == false).ToList();
            List<BSWageDetailType> lstDeductNo = _wageManageViewModel.LstBSWageDetailType.Where(m => m.IsDeduct == true).ToList();

            foreach (BSWageDetailType deductYes in lstDeductYes)
            {
                BSWageDetailType wageDetailType = deductYes;
                DataGridTextColumn wageYesColumn = new DataGridTextColumn();
                wageYesColumn.Header = wageDetailType.Name;
                // Item columns stay editable; the id, name and total columns are read-only.
                wageYesColumn.IsReadOnly = false;
                wageYesColumn.Width = 80;
                GridWage.Columns.Add(wageYesColumn);
            }

            DataGridTextColumn wageTotal = new DataGridTextColumn();
            wageTotal.Header = "应发金额";
            wageTotal.IsReadOnly = true;
            wageTotal.Width = 90;
            GridWage.Columns.Add(wageTotal);

            foreach (BSWageDetailType deductNo in lstDeductNo)
            {
                BSWageDetailType wageDetailType = deductNo;
                DataGridTextColumn wageNoColumn = new DataGridTextColumn();
                wageNoColumn.Header = wageDetailType.Name;
                wageNoColumn.IsReadOnly = false;
                wageNoColumn.Width = 80;
                GridWage.Columns.Add(wageNoColumn);
            }

            DataGridTextColumn factTotal = new DataGridTextColumn();
            factTotal.Header = "实发金额";
            factTotal.IsReadOnly = true;
            factTotal.Width = 90;
            GridWage.Columns.Add(factTotal);
        }
        /// <summary>
        /// 保存：先提交正在编辑的单元格（按钮的命令随后保存）
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Committing the whole row ends any open cell edit first, so the last typed value is
            // in the row when the save runs.
            GridWage.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// 回退按钮事件关闭当前窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel) (this.Parent as Panel).Children.Remove(this);
        }
        /// <summary>
        /// 薪资设置按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent.Children.Clear();
            // The settings page replaces whatever the content area holds; it removes itself
            // through its own back button.
            this.LayoutRootContent.Children.Add(new WageSetting());
        }

        private void FormatGrid()
        {
            // 姓名 gets a width of 80 and every other column, totals included, gets 100, replacing
            // the widths set by SetDataGridHeader.
            foreach (DataGridColumn column in GridWage.Columns)
            {
                if (column.Header.ToString() == "EmployeeId")
                {
                    column.Visibility = Visibility.Collapsed;
                    _isFormatGrid = true;
                }

                if (column.Header.ToString() == "姓名")
                {
                    column.Width = 80;
                }
                else
                {
                    column.Width = 100;
                }

                // Id, name and both totals are locked so only item columns can be edited; the
                // totals are written by code.
                if (column.Header.ToString() == "应发金额" || column.Header.ToString() == "实发金额"
                    || column.Header.ToString() == "姓名" || column.Header.ToString() == "EmployeeId")
                {
                    column.IsReadOnly = true;
                }
            }
        }

        private void GridWage_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Editing the name or a total column does not recalculate. Any other column edit
            // recomputes both totals for the row, unless the edit was cancelled.
            if (e.EditAction == DataGridEditAction.Commit
                    && e.Column.Header.ToString() != "应发金额" && e.Column.Header.ToString() != "姓名"
                    && e.Column.Header.ToString() != "应发金额" && e.Column.Header.ToString() != "实发金额")
            {
                // Both totals start at zero and are filled by GetAmount from the row's current
                // cell contents.
                double wageAmount = 0;
                double factAmount = 0;
                GetAmount(e, ref wageAmount, ref factAmount);

                foreach (DataGridColumn column in GridWage.Columns)
                {
                    // The totals are written straight into the row's display TextBlocks with two
                    // decimals, so for example 1234.5 shows as 1234.50.
                    if (column.Header.ToString() == "应发金额")
                    {
                        (column.GetCellContent(e.Row) as TextBlock).Text
                            = wageAmount.ToString("f2");
                    }
                    else if (column.Header.ToString() == "实发金额")
                    {
                        (column.GetCellContent(e.Row) as TextBlock).Text
                            = factAmount.ToString("f2");
                    }
                }
            }
        }

        private void GetAmount(DataGridCellEditEndingEventArgs e, ref double wageAmount, ref double factAmount)
        {
            // The counts are recomputed on every edit from the view model's list, so they must
            // match the columns currently in the grid.
            int deductYesCount = _wageManageViewModel.LstBSWageDetailType.Where(m => m.IsDeduct == false).Count();
            int deductNoCount = _wageManageViewModel.LstBSWageDetailType.Where(m => m.IsDeduct == true).Count();
            int columnCount = GridWage.Columns.Count();

            //应发
            double wageTotal = 0;
            // With the header layout, the column count is earnings + deductions + 4, so this start
            // index works out to 2. Example: 3 earnings and 2 deductions give 9 columns, with
            // earnings at 2 to 4 and 应发金额 at 5.
            int deductBeyondBegin = columnCount - deductYesCount - deductNoCount - 2;
            for (int index = 0; index < deductYesCount; index++)
            {
                var content = GridWage.Columns[index + deductBeyondBegin].GetCellContent(e.Row);

                // For the cell being edited, GetCellContent returns the editing TextBox, so the
                // new value is read. An empty or non-numeric cell counts as zero. Parsing uses the
                // current culture.
                string strWageAmount = GetControlText(content);
                double amountValue;
                if (double.TryParse(strWageAmount, out amountValue))
                {
                    wageTotal += amountValue;
                }
            }

            wageAmount = wageTotal;

            //应扣
            double deductTotal = 0;
            // Subtracting the deductions and one more skips the trailing 实发金额 column; in the
            // 9-column example this gives 6, covering columns 6 and 7.
            int deductAmountIndex = columnCount - deductNoCount - 1;    //应扣列开始
            for (int index = 0; index < deductNoCount; index++)
            {
                var content = GridWage.Columns[index + deductAmountIndex].GetCellContent(e.Row);

                string strWageAmount = GetControlText(content);
                double amountValue;
                if (double.TryParse(strWageAmount, out amountValue))
                {
                    deductTotal += amountValue;
                }
            }

            //应发-应扣
            factAmount = wageTotal - deductTotal;
        }

        /// <summary>
        /// Reads the text of an editing TextBox or a display TextBlock. Any other content,
        /// including null, gives an empty string, which TryParse rejects, so that cell adds
        /// nothing.
        /// </summary>
        private string GetControlText(object control)
        {
            string result = "";
            if (control is TextBox)
            {
                result = (control as TextBox).Text;
            }
            else if (control is TextBlock)
            {
                result = (control as TextBlock).Text;
            }

            return result;
        }

        /// <summary>
        /// LayoutUpdated fires often, so the flag stops formatting once the id column has been
        /// seen; columns added after that are not reformatted.
        /// </summary>
        private void GridWage_LayoutUpdated(object sender, EventArgs e)
        {
            if (!_isFormatGrid)
            {
                FormatGrid();
            }
        }

        private void GridWage_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void GridWage_KeyUp(object sender, KeyEventArgs e)
        {

        }
    }
}
