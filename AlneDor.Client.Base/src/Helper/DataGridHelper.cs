using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// DataGrid 行、单元格的查找
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// 取可视树中第一个指定类型的子元素，没有时返回null
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            if (parent == null) return null;
            T child = null;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count && child == null; i++)
            {
                Visual v = VisualTreeHelper.GetChild(parent, i) as Visual;
                child = v as T ?? GetVisualChild<T>(v);
            }
            return child;
        }

        /// <summary>
        /// 取指定序号的行；行未生成时先滚动到该行，序号越界时返回null
        /// </summary>
        public static DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= dataGrid.Items.Count) return null;
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (row == null)
            {
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }

        /// <summary>
        /// 取指定行、列的单元格，找不到时返回null
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= dataGrid.Columns.Count) return null;
            DataGridRow row = GetRow(dataGrid, rowIndex);
            if (row == null) return null;
            DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null) return null;
            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
            {
                dataGrid.ScrollIntoView(row.Item, dataGrid.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return cell;
        }
    }
}
