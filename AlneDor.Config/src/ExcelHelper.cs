using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using ClosedXML.Excel;
using Microsoft.Win32;

namespace AlneDor.Config
{
    /// <summary>
    /// 导出Excel：选择保存位置后，把表格（DataGrid按显示的列）或数据表写入工作簿
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// 导出，fileName为默认文件名
        /// </summary>
        public void ExportToExcel(string fileName, object source)
        {
            SaveFileDialog dialog = new SaveFileDialog { FileName = fileName, DefaultExt = ".xlsx", Filter = "Excel文件|*.xlsx", RestoreDirectory = true };
            if (dialog.ShowDialog() != true)
                return;
            using (XLWorkbook book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Sheet1");
                if (source is DataTable)
                    WriteTable(sheet, (DataTable)source);
                else if (source is DataGrid)
                    WriteGrid(sheet, (DataGrid)source);
                else if (source is IEnumerable)
                    WriteItems(sheet, (IEnumerable)source);
                FitColumns(sheet);
                book.SaveAs(dialog.FileName);
            }
        }

        /// <summary>
        /// 导出工资表，保存成功时为true
        /// </summary>
        public bool ExportToExcelSalary(string title, DataTable table)
        {
            SaveFileDialog dialog = new SaveFileDialog { FileName = title, DefaultExt = ".xlsx", Filter = "Excel文件|*.xlsx", RestoreDirectory = true };
            if (dialog.ShowDialog() != true)
                return false;
            using (XLWorkbook book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add("Sheet1");
                WriteTable(sheet, table);
                FitColumns(sheet);
                book.SaveAs(dialog.FileName);
            }
            return true;
        }

        /// <summary>
        /// 列宽按内容（汉字按两个字符宽），不窄于默认宽度
        /// </summary>
        private static void FitColumns(IXLWorksheet sheet)
        {
            foreach (IXLColumn column in sheet.ColumnsUsed())
                column.Width = System.Math.Max(column.Width, column.CellsUsed().Max(c => c.GetFormattedString().Sum(ch => ch >= 0x2E80 ? 2.0 : 1.0)) + 1);
        }

        private static void WriteTable(IXLWorksheet sheet, DataTable table)
        {
            for (int c = 0; c < table.Columns.Count; c++)
                sheet.Cell(1, c + 1).Value = table.Columns[c].ColumnName;
            for (int r = 0; r < table.Rows.Count; r++)
                for (int c = 0; c < table.Columns.Count; c++)
                    sheet.Cell(r + 2, c + 1).Value = XLCellValue.FromObject(table.Rows[r][c] == System.DBNull.Value ? null : table.Rows[r][c]);
        }

        private static void WriteGrid(IXLWorksheet sheet, DataGrid grid)
        {
            var columns = grid.Columns.Where(c => c.Visibility == System.Windows.Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            for (int c = 0; c < columns.Count; c++)
                sheet.Cell(1, c + 1).Value = columns[c].Header == null ? string.Empty : columns[c].Header.ToString();
            int row = 2;
            foreach (object item in grid.Items)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    DataGridBoundColumn bound = columns[c] as DataGridBoundColumn;
                    Binding binding = bound == null ? null : bound.Binding as Binding;
                    if (binding != null && binding.Path != null)
                        sheet.Cell(row, c + 1).Value = XLCellValue.FromObject(GetPathValue(item, binding.Path.Path));
                }
                row++;
            }
        }

        private static void WriteItems(IXLWorksheet sheet, IEnumerable items)
        {
            PropertyInfo[] properties = null;
            int row = 2;
            foreach (object item in items)
            {
                if (properties == null)
                {
                    properties = item.GetType().GetProperties();
                    for (int c = 0; c < properties.Length; c++)
                        sheet.Cell(1, c + 1).Value = properties[c].Name;
                }
                for (int c = 0; c < properties.Length; c++)
                    sheet.Cell(row, c + 1).Value = XLCellValue.FromObject(properties[c].GetValue(item, null));
                row++;
            }
        }

        private static object GetPathValue(object item, string path)
        {
            object value = item;
            foreach (string name in path.Split('.'))
            {
                if (value == null)
                    return null;
                if (value is DataRowView)
                    return ((DataRowView)value)[name];
                PropertyInfo property = value.GetType().GetProperty(name);
                value = property == null ? null : property.GetValue(value, null);
            }
            return value;
        }
    }
}
