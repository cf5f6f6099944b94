using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Toolkit.WPFTools;
using AlneDor.ViewModel.SystemMaintenance.BasicList;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 系统设置维护：表格交给系统参数表（GblSetting）读取、检索和保存
    /// </summary>
    public partial class SysSettingMaintain
    {
        private ITable _table;

        /// <summary>
        /// 界面加载后按系统参数表的列建表格并读取参数
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_table != null)
                return;
            _table = new TablesFactory().MakeTable("GblSetting", DG_Table);
            foreach (Column column in _table.Columns)
                DG_Table.Columns.Add(new DataGridTextColumn { Header = column.HeaderName, Binding = new Binding(column.PropertyName) });
            _table.GetAllList();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            _table.GetAllList();
        }

        /// <summary>
        /// 按参数名称或描述检索
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_table != null)
                _table.Search(null, txtSearch.Text, true);
        }

        /// <summary>
        /// 修改过的行标记为已修改，保存时更新
        /// </summary>
        private void DG_Table_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.Row.Item is BaseModel)
                (e.Row.Item as BaseModel).IsModify = true;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            DG_Table.CommitEdit(DataGridEditingUnit.Row, true);
            if (_table.Save())
                FrmMessageRemind.Show("保存成功！");
        }
    }
}
