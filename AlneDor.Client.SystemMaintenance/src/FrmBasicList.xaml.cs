/*
 * Edits rows of the DG_Table grid, bound to a view model that Init creates. Two toggle buttons
 * switch the grid's new-row line on and off. While a cell is being edited, releasing an arrow key
 * moves selection and focus to the neighbouring cell, using the row and col fields as scratch
 * state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmBasicList : UserControl
    {
        public FrmBasicList()
        {
            Init();
        }
        private FrmBasicListViewModel vm;

        #region Init
        private void Init()
        {
            InitializeComponent();

            vm = new FrmBasicListViewModel();
            this.DataContext = vm;
        }
        #endregion
        #region Event
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void addnew_tbt1_Checked(object sender, RoutedEventArgs e)
        {
            DG_Table.CanUserAddRows = true;
        }

        private void addnew_tbt1_Unchecked(object sender, RoutedEventArgs e)
        {
            // With no items the handler returns at once, so CanUserAddRows keeps its current
            // value.
            if (DG_Table.Items.Count == 0) return;
            DG_Table.CanUserAddRows = false;
            // ContainerFromIndex gives null for rows whose containers are not generated, such as
            // rows scrolled out of a virtualized grid, so only realized rows are re-enabled.
            for (int i = 0; i < DG_Table.Items.Count; i++)
            {
                DataGridRow row = (DG_Table.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow);
                if (row != null) row.IsEnabled = true;
            }
        }

        private void modify_tbt1_Checked(object sender, RoutedEventArgs e)
        {
            DG_Table.CanUserAddRows = false;
        }
        #endregion
        #region 向左右下上移动当前单元格方法
        /// <summary>
        /// Position of the current cell, refreshed on each arrow key; IndexOf yields -1 when there
        /// is no current item or column.
        /// </summary>
        int row = 0, col = 0;
        private void DG_Table_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left)
                {
                    // Every arrow key is marked handled here, even when no cell is in edit mode
                    // and nothing moves.
                    e.Handled = true;
                    //当前单元格rowid
                    row = DG_Table.Items.IndexOf(DG_Table.CurrentItem);
                    col = DG_Table.Columns.IndexOf(DG_Table.CurrentColumn);
                    DataGridCell cell = DataGridHelper.GetCell(DG_Table, row, col);
                    if (cell != null)
                    {
                        // Movement happens only while the current cell is in edit mode.
                        if (cell.IsEditing)
                        {
                            DataGridCell cell2 = null;
                            DataGridRow row2 = null;
                            if (e.Key == Key.Right)
                            {
                                // Example: with the current cell at row 2, column 3, Right targets
                                // row 2, column 4 and Left targets column 2.
                                cell2 = DataGridHelper.GetCell(DG_Table, row, col + 1);//右移
                            }
                            else if (e.Key == Key.Left)
                            {
                                cell2 = DataGridHelper.GetCell(DG_Table, row, col - 1); //左移
                            }
                            else if (e.Key == Key.Down)
                            {
                                // Down and Up also fetch the row container, so the whole row is
                                // selected and focused before the cell.
                                row2 = DataGridHelper.GetRow(DG_Table, (row + 1));
                                cell2 = DataGridHelper.GetCell(DG_Table, row + 1, col); //下移
                            }
                            else if (e.Key == Key.Up)
                            {
                                row2 = DataGridHelper.GetRow(DG_Table, (row - 1));
                                cell2 = DataGridHelper.GetCell(DG_Table, row - 1, col);
                            }
                            if (row2 != null)
                            {
                                row2.IsSelected = true;
                                row2.Focus();
                            }
                            // A null neighbour leaves selection and focus unchanged; the cell is
                            // focused after the row, so focus ends on the cell.
                            if (cell2 != null)
                            {
                                cell2.IsSelected = true;
                                cell2.Focus(); //把焦点设置到新单元去
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {

                // Errors from the lookup or focus calls are shown to the user as a message instead
                // of leaving the key handler.
                FrmMessageRemind.Show(ex.Message);
            }
        }
        #endregion

        private void DG_Table_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
