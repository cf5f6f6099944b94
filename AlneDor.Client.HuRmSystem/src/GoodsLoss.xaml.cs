/*
 * Runs a goods-loss form whose BSViewModel is created here, one per control, with callbacks for
 * closing and for moving focus. Enter moves focus through a fixed route: memo to item control,
 * item control to quantity, quantity to reason, and reason to a cell in the first realized grid
 * row. On KeyUp, a second Enter handler cycles focus between the reason box and the grid, using a
 * list that is filled once the control has loaded. The quantity inputs accept only digit keys.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
namespace AlneDor.Client.HuRmSystem
{
    public partial class GoodsLoss : UserControl
    {
        public GoodsLoss()
        {
            InitializeComponent();

            // Each form gets its own view model, so no state is shared between two open GoodsLoss
            // controls.
            BSViewModel viewModel = new BSViewModel();

            viewModel.ReturnPrewWindow = new Action(this.ReturnParentWindow);
            viewModel.SetFocus = new Action(this.SetFocusOn);
            viewModel.AddSetFocus = new Action(this.AddFocus);
            viewModel.SetDrugNumFocus = new Action(this.SetDrugNumFocusOn);
            viewModel.SetReasonFocus = new Action(this.SetReasonFocusOn);
            viewModel.InitItemControl(this.ubsItemId);
            this.DataContext = viewModel;
        }

        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }
        private void SetReasonFocusOn()
        {
            txtReason.Focus();
            txtReason.SelectAll();
        }

        private void SetDrugNumFocusOn()
        {
            txtDrugNum.Focus();
            txtDrugNum.SelectAll();
        }

        private void AddFocus()
        {
            txtMemo.Focus();
            txtMemo.SelectAll();
        }

        //确认按钮（非审批单据）
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void Reason_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // An empty grid means no goods with stock have been added, so a notice is shown
                // instead of moving focus.
                if (this.gridOut.Items.Count == 0)
                {
                    FrmMessageRemind.Show("操作无效！\r\n请输入物品并保证有库存！", "系统提示");
                }
                else
                {
                    // ContainerFromIndex returns null for a row whose container has not been
                    // generated, which can happen when the grid virtualizes its rows.
                    DataGridRow dataGridRow = (DataGridRow)gridOut.ItemContainerGenerator.ContainerFromIndex(0);
                    if (dataGridRow == null)
                    {
                        // The scan begins again at index 0 and stops at the first row that has a
                        // container, so focus may land below the first item.
                        for (int i = 0; i < this.gridOut.Items.Count; i++)
                        {
                            dataGridRow = (DataGridRow)gridOut.ItemContainerGenerator.ContainerFromIndex(i);
                            if (dataGridRow != null)
                            {
                                break;
                            }
                        }
                    }

                    if (dataGridRow == null)
                    {
                        FrmMessageRemind.Show("获取网格的行失败！", "系统提示");
                    }
                    else
                    {
                        dataGridRow.IsSelected = true;

                        DataGridCellsPresenter presenter = DataGridHelper.GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                        // Index 5 is the sixth column of that row.
                        DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(5);
                        cell.Focus();
                    }
                }
            }
        }


        private void txtMemo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ubsItemId.TextFocus();
            }
        }

        //物品
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            // When ubsItemId.IsEnter is true, focus stays on the item control; otherwise it moves
            // to the quantity box with its text selected.
            if (ubsItemId.IsEnter)
            {
                return;
            }

            txtDrugNum.Focus();
            txtDrugNum.SelectAll();
        }

        //过滤键盘输入
        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            //只允许数字键
            if (!(e.Key >= Key.D0 && e.Key <= Key.D9 ||
                e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                // Only the top-row digits 0 to 9 and the number-pad digits are let through; any
                // other key is marked handled and has no effect.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 添加KeyDown事件，按回车键时切换焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Return is tested before the digit filter, so Enter moves focus to the reason box
            // instead of being swallowed as a non-digit.
            if (e.Key == Key.Return)
            {
                txtReason.Focus();
                txtReason.SelectAll();
            }
            else if (!(e.Key >= Key.D0 && e.Key <= Key.D9 ||
                e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 清空当前选中行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridOut_LostFocus(object sender, RoutedEventArgs e)
        {
            gridOut.SelectedItem = null;
        }
        #region 回车自动切换焦点

        /// <summary>
        /// The order of this list sets the Enter cycle on KeyUp: reason box, then grid, then back
        /// to the reason box.
        /// </summary>
        private List<FrameworkElement> lstFElement = new List<FrameworkElement>();

        private void GoodsLoss_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the tree, so the count check keeps
            // the two entries from being added twice.
            if (this.lstFElement.Count == 0)
            {
                this.lstFElement.Add(this.txtReason);
                this.lstFElement.Add(this.gridOut);
            }
        }

        private void GoodsLoss_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                //单据头里的控件
                if (this.lstFElement == null || this.lstFElement.Count == 0)
                {
                    return;
                }

                //当前未查询以及未打开过物品选择列表时，获取不到Element对象
                //需要用Keyboard.FocusedElement重新获取一遍
                IInputElement focusedElement = FocusManager.GetFocusedElement(this);
                if (focusedElement == null)
                {
                    focusedElement = Keyboard.FocusedElement;
                }

                // A list entry matches when it is the focused element itself or that element's
                // TemplatedParent, so a part inside a listed control's template still counts as
                // that control.
                FrameworkElement focus = this.lstFElement.FirstOrDefault(f => f == focusedElement || (focusedElement is FrameworkElement && f == (focusedElement as FrameworkElement).TemplatedParent));
                if (focus != null)
                {
                    int focusIndex = this.lstFElement.IndexOf(focus);
                    // Wraps around: index 0 moves to 1, and the last index, 1, moves back to 0.
                    if (focusIndex < (this.lstFElement.Count - 1))
                    {
                        focus = this.lstFElement[focusIndex + 1];
                    }
                    else
                    {
                        focus = this.lstFElement[0];
                    }

                    //如果是网格，那么将焦点定位到第一行的第四列
                    if (focus is DataGrid)
                    {
                        // A grid with no items gets no focus change here, and the previous element
                        // keeps focus.
                        var grid = focus as DataGrid;
                        if (grid.Items.Count > 0)
                        {
                            int rowIndex = 0;
                            DataGridRow dataGridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
                            DataGridCellsPresenter presenter = DataGridHelper.GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                            // The grid stop focuses index 3, the fourth column of the first row,
                            // which is a different column from the one chosen by Reason_KeyDown.
                            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(3);
                            cell.Focus();
                        }
                    }

                }
                else
                {
                    //不在列表中的控件，焦点定位到第一个控件
                    focus = this.lstFElement.FirstOrDefault();
                    // When Enter is released on any control outside the list, focus goes to the
                    // first entry, the reason box.
                    focus.Focus();
                }
            }
        }

        #endregion
    }
}
