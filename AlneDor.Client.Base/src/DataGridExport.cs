/*
 * Builds an .xlsx workbook from the visible columns and rows of a WPF DataGrid, using
 * Aspose.Cells, and saves it to a path the user picks in a save dialog. The visible columns are
 * fixed once, in the order of the grid's Columns collection, so every row fills the same cell
 * positions. Each item becomes a row, and its cell text depends on the column kind. Values are
 * read by reflection on the item's runtime type, using the property named by the column's binding
 * path. They then pass through the binding's converter and, for DateTime properties, its
 * StringFormat. The whole sheet is built before the dialog opens, and cancelling it drops the
 * workbook unsaved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Aspose.Cells;
using Microsoft.Win32;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// Stateless helper with one entry point. Each call builds its own workbook, lists and
    /// counters, so calls share no data.
    /// </summary>
    public static class DataGridExport
    {
        /// <summary>
        /// 导出DataGrid到Excel
        /// </summary>
        /// <param name="sender">DataGrid控件</param>
        /// <param name="excelName">Excel文件名</param>
        public static void ExportDataGrid(object sender, string excelName)
        {
            // A sender that is null or not a DataGrid makes the whole call do nothing: no workbook
            // is saved and no dialog appears.
            DataGrid dgrid = sender as DataGrid;
            if (dgrid != null)
            {
                // The row text list is cleared and refilled for each item. The header list gets a
                // column's header text only when that header is not null, so it can be shorter
                // than the column list.
                StringBuilder strBuilder = new StringBuilder();
                List<string> lstColText = new List<string>();
                // Holds the visible columns in grid order. The row loop walks this list, not
                // dgrid.Columns, so hidden columns never get a cell.
                List<DataGridColumn> lstCols = new List<DataGridColumn>();
                List<string> lstHeader = new List<string>();

                // Aspose.Cells indexes rows and columns from zero, so starting both counters at 1
                // leaves the first row and first column of the sheet empty. With headers shown,
                // the first header lands in B2 and the first data row starts at B3. Without
                // headers, row index 1 stays blank, because the row counter is raised before each
                // item is written.
                int iLineIdx = 1;
                int iCellIdx = 1;
                //Excel
                Workbook book = new Workbook();
                // A new Workbook comes with one default sheet, and every cell is written to it.
                Worksheet worksheet = book.Worksheets[0];
                Cells cells = worksheet.Cells;
                // Only COMException is caught below. Any other exception thrown while reading
                // values or saving, such as a reflection or format error, reaches the caller, and
                // nothing is saved.
                try
                {
                    // Header cells are written only when the grid shows column headers. Rows are
                    // exported either way.
                    bool bShowHeader = dgrid.HeadersVisibility == DataGridHeadersVisibility.Column || dgrid.HeadersVisibility == DataGridHeadersVisibility.All; //标题
                    {
                        #region DataGrid头名称处理

                        //设置表头样式
                        Aspose.Cells.Style style = book.Styles[book.Styles.Add()];
                        // One style is added to the workbook and shared by every header cell. Data
                        // cells keep the default style.
                        style.HorizontalAlignment = TextAlignmentType.Center;//对齐方式
                        style.Font.Name = "宋体"; //文字字体
                        style.Font.Size = 14;    //文字大小
                        style.Font.IsBold = true;  //粗体  
                        style.IsTextWrapped = true;  //单元格内容自动换行  
                        style.Borders[BorderType.LeftBorder].LineStyle = CellBorderType.Thin; //应用边界线 左边界线  
                        style.Borders[BorderType.RightBorder].LineStyle = CellBorderType.Thin; //应用边界线 右边界线  
                        style.Borders[BorderType.TopBorder].LineStyle = CellBorderType.Thin; //应用边界线 上边界线  
                        style.Borders[BorderType.BottomBorder].LineStyle = CellBorderType.Thin; //应用边界线 下边界线  

                        // Only columns with Visibility.Visible are exported. Hidden and Collapsed
                        // columns are left out of the headers and out of every row.
                        foreach (DataGridColumn dataGridColumn in dgrid.Columns.Where(dataGridColumn => dataGridColumn.Visibility == Visibility.Visible))
                        {
                            DataGridColumn dataGridColumnTemp = dataGridColumn;
                            lstCols.Add(dataGridColumnTemp);

                            // The header text is collected only for non-null headers. The header
                            // cell itself is written from the Header object, whatever its type.
                            if (dataGridColumnTemp.Header != null)
                                lstHeader.Add(dataGridColumnTemp.Header.ToString());
                            if (bShowHeader)
                            {
                                cells[iLineIdx, iCellIdx].PutValue(dataGridColumnTemp.Header);
                                cells[iLineIdx, iCellIdx].SetStyle(style);
                            }
                            // The column counter advances for every visible column, whether or not
                            // a header cell was written, so headers and data cells stay aligned.
                            iCellIdx++;
                        }


                        #endregion

                        // Each item in ItemsSource becomes one row, and values are read by
                        // reflection on the item's runtime type. With an empty source only the
                        // header row is saved. Without an ItemsSource, the grid's Items are used.
                        foreach (var dataSource in dgrid.ItemsSource ?? dgrid.Items)
                        {
                            // These resets start each item on a new sheet row at column index 1,
                            // matching the first header cell.
                            lstColText.Clear();
                            iCellIdx = 1;
                            iLineIdx++;
                            foreach (DataGridColumn gridColumn in lstCols)
                            {
                                DataGridColumn gridColumnTemp = gridColumn;

                                //取绑定列值
                                string boundValue = string.Empty;
                                // The type checks below run in order. DataGridTextColumn and
                                // DataGridCheckBoxColumn both derive from DataGridBoundColumn, so
                                // they must be tested before the general bound-column branch, or
                                // check boxes would lose their yes/no text. A column of any other
                                // kind leaves the cell as an empty string.
                                Binding boundBinding = null;
                                if (gridColumnTemp is DataGridTextColumn)
                                {
                                    #region
                                    var textColumn = gridColumnTemp as DataGridTextColumn;
                                    // Only a plain Binding is used. A MultiBinding or
                                    // PriorityBinding gives null here, and the cell stays empty.
                                    boundBinding = textColumn.Binding as Binding;

                                    if (boundBinding != null)
                                    {
                                        PropertyInfo prop = null;
                                        // The path is used as a single property name on the item.
                                        // A dotted or indexed path matches no property, so the
                                        // value stays empty unless a converter fills it in.
                                        if (!string.IsNullOrEmpty(boundBinding.Path.Path))
                                        {
                                            prop = dataSource.GetType().GetProperty(boundBinding.Path.Path);
                                            if (prop != null)
                                            {
                                                var objectVal = prop.GetValue(dataSource, null);
                                                // Convert.ToString formats numbers and dates with
                                                // the current culture. A null property value gives
                                                // an empty string.
                                                if (objectVal != null)
                                                    boundValue = Convert.ToString(objectVal);
                                                else
                                                    boundValue = string.Empty;
                                            }
                                        }

                                        // The converter gets the text form of the value, not the
                                        // raw object: an int 5 arrives as the string "5". When the
                                        // text is empty, because there is no path, no matching
                                        // property or a null value, the converter gets the whole
                                        // row item instead. This lets a path-less converter
                                        // binding compute a value from the item.
                                        if (boundBinding.Converter != null)
                                        {
                                            if (!string.IsNullOrEmpty(boundValue))
                                            {
                                                boundValue = boundBinding.Converter.Convert(boundValue, typeof(string),
                                                                                            boundBinding.ConverterParameter,
                                                                                            boundBinding.ConverterCulture).
                                                                                            ToString();
                                            }
                                            else
                                            {
                                                boundValue = boundBinding.Converter.Convert(dataSource, typeof(string),
                                                                                            boundBinding.ConverterParameter,
                                                                                            boundBinding.ConverterCulture).
                                                                                            ToString();
                                            }
                                        }

                                        // StringFormat is applied only when the property's
                                        // declared type is exactly System.DateTime. A nullable
                                        // DateTime has a different FullName, so it keeps its
                                        // Convert.ToString text. The text is parsed back with
                                        // Convert.ToDateTime under the current culture, so it must
                                        // still read as a date after any converter has run.
                                        if (boundBinding.StringFormat != null)
                                        {
                                            if (!string.IsNullOrEmpty(boundValue) && prop != null && prop.PropertyType.FullName == "System.DateTime")
                                            {
                                                // string.Format is called directly, so the format
                                                // needs a {0} placeholder, as in "{0:yyyy-MM-dd}". A
                                                // format with no placeholder comes out as its own
                                                // literal text.
                                                boundValue = string.Format(boundBinding.StringFormat, Convert.ToDateTime(boundValue));
                                            }
                                        }
                                    } 
                                    #endregion
                                }
                                else if (gridColumnTemp is DataGridTemplateColumn)
                                {
                                    #region
                                    var templetColumn = gridColumnTemp as DataGridTemplateColumn;
                                    if (templetColumn != null)
                                    {
                                        // LoadContent creates a new instance of the template's
                                        // root element, not the cell shown on screen. Its binding
                                        // is read only to learn the path, and the value itself
                                        // comes from the row item by reflection.
                                        var content = templetColumn.CellTemplate.LoadContent();
                                        var fel = content as FrameworkElement;
                                        // Only the template's root element is inspected. A root
                                        // panel that wraps the bound control has none of the
                                        // fields looked up below, so its cell stays empty.
                                        if (fel != null)
                                        {
                                            FieldInfo field = null;//控件属性控件
                                            // FlattenHierarchy lets GetField find a public static
                                            // dependency-property field declared on a base class.
                                            // For a ToothControl the Text property is used, and
                                            // for other roots the Content property, which covers
                                            // ContentControl-derived roots.
                                            if (fel is ToothControl)
                                                field = fel.GetType().GetField("TextProperty", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                                            else
                                                field = fel.GetType().GetField("ContentProperty", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

                                            // This fallback uses GetField without
                                            // FlattenHierarchy, so it finds only fields declared
                                            // on the exact runtime type. TextBox, TextBlock and
                                            // ComboBox declare TextProperty themselves, and
                                            // DatePicker declares SelectedDateProperty. A subclass
                                            // of one of these gets no field, and its cell stays
                                            // empty.
                                            if (field == null)
                                            {
                                                if (fel is TextBox || fel is TextBlock || fel is ComboBox)
                                                {
                                                    field = fel.GetType().GetField("TextProperty");
                                                }
                                                else if (fel is DatePicker)
                                                {
                                                    // SelectedDate is a nullable DateTime. The
                                                    // StringFormat step below is therefore skipped for
                                                    // this property, and the date keeps its
                                                    // Convert.ToString text.
                                                    field = fel.GetType().GetField("SelectedDateProperty");
                                                }
                                            }

                                            if (field != null)
                                            {
                                                // Dependency-property fields are static, so they are
                                                // read with a null instance.
                                                var boundProperty = field.GetValue(null) as DependencyProperty;
                                                if (boundProperty != null)
                                                {
                                                    // A null result means the property has no Binding on
                                                    // this element, and the cell stays empty.
                                                    var expression = fel.GetBindingExpression(boundProperty);
                                                    if (expression != null)
                                                    {
                                                        // From here on, the steps match the text column:
                                                        // reflection by path, then the converter, then a
                                                        // DateTime-only StringFormat.
                                                        boundBinding = expression.ParentBinding;
                                                        if (boundBinding != null)
                                                        {
                                                            PropertyInfo prop = null;
                                                            if (!string.IsNullOrEmpty(boundBinding.Path.Path))
                                                            {
                                                                prop = dataSource.GetType().GetProperty(boundBinding.Path.Path);
                                                                if (prop != null)
                                                                {
                                                                    var objectVal = prop.GetValue(dataSource, null);
                                                                    if (objectVal != null)
                                                                        boundValue = Convert.ToString(objectVal);
                                                                    else
                                                                        boundValue = string.Empty;
                                                                }
                                                            }

                                                            if (boundBinding.Converter != null)
                                                            {
                                                                if (!string.IsNullOrEmpty(boundValue))
                                                                {
                                                                    boundValue = boundBinding.Converter.Convert(boundValue, typeof(string),
                                                                                                                boundBinding.ConverterParameter,
                                                                                                                boundBinding.ConverterCulture).
                                                                                                                ToString();
                                                                }
                                                                else
                                                                {
                                                                    boundValue = boundBinding.Converter.Convert(dataSource, typeof(string),
                                                                                                                boundBinding.ConverterParameter,
                                                                                                                boundBinding.ConverterCulture).
                                                                                                                ToString();
                                                                }
                                                            }

                                                            if (boundBinding.StringFormat != null)
                                                            {
                                                                if (!string.IsNullOrEmpty(boundValue) && prop != null && prop.PropertyType.FullName == "System.DateTime")
                                                                {
                                                                    boundValue = string.Format(boundBinding.StringFormat, Convert.ToDateTime(boundValue));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                else if (gridColumnTemp is DataGridComboBoxColumn)
                                {
                                    #region
                                    var cmbColumn = gridColumnTemp as DataGridComboBoxColumn;
                                    // Only SelectedValueBinding is read. A combo column bound
                                    // through SelectedItemBinding or TextBinding exports empty
                                    // cells.
                                    var selectedBinding = cmbColumn.SelectedValueBinding;
                                    if (selectedBinding != null)
                                    {
                                        var boundPath = selectedBinding as Binding;
                                        if (boundPath != null)
                                        {
                                            var propName = boundPath.Path.Path;
                                            // The path is used as a single property name on the
                                            // row item, so a dotted path finds no property and the
                                            // cell stays empty.
                                            PropertyInfo prop = dataSource.GetType().GetProperty(propName);
                                            if (prop != null)
                                            {
                                                var boundProperyValue = prop.GetValue(dataSource, null);
                                                if (boundProperyValue != null)
                                                {
                                                    var boundType = boundProperyValue.GetType();
                                                    // IsPrimitive covers bool, char and the built-in
                                                    // integer and floating types, but not decimal,
                                                    // DateTime, Guid or enums. Values of those types,
                                                    // like other objects, go to the else branch, which
                                                    // reads DisplayMemberPath from the value itself
                                                    // instead of searching ItemsSource.
                                                    if (boundType.IsPrimitive || boundType.Equals(typeof(string)))
                                                    {
                                                        // Without an ItemsSource there is no lookup list, so
                                                        // the cell shows the bound key's own text, for
                                                        // example "3".
                                                        if (cmbColumn.ItemsSource == null)
                                                        {
                                                            boundValue = boundProperyValue.ToString();
                                                        }
                                                        else
                                                        {
                                                            // The first item whose SelectedValuePath property
                                                            // equals the bound value is used. An item whose key
                                                            // property is null does not match, and a value with
                                                            // no match leaves the cell
                                                            // empty.
                                                            object temp = cmbColumn.ItemsSource.Cast<object>().Select(oo => new
                                                            {
                                                                oo,
                                                                prop = oo.GetType().GetProperty(cmbColumn.SelectedValuePath)
                                                            }).Where(a => a.prop != null && object.Equals(a.prop.GetValue(a.oo, null), boundProperyValue)).Select(a => a.oo).FirstOrDefault();
                                                            // When DisplayMemberPath is empty, the cell gets the
                                                            // matched item's own text instead of any of its
                                                            // properties.
                                                            if (temp != null)
                                                            {
                                                                // Example: the bound int is 3, SelectedValuePath is
                                                                // "Id" and DisplayMemberPath is "Name". The item
                                                                // whose Id is 3 and whose Name is "Red" gives the
                                                                // text "Red". The match uses object.Equals on boxed
                                                                // values, so the types must agree: a long 3 in the
                                                                // items never matches an int 3 on the row, and the
                                                                // cell stays empty.
                                                                if (string.IsNullOrEmpty(cmbColumn.DisplayMemberPath))
                                                                {
                                                                    // This exports the item's own text, as the combo
                                                                    // box shows it.
                                                                    boundValue = temp.ToString();
                                                                }
                                                                else
                                                                {
                                                                    // DisplayMemberPath is used as a single property
                                                                    // name on the matched item. A dotted path, or a null
                                                                    // display value, leaves the cell empty.
                                                                    var objectProp = temp.GetType().GetProperty(cmbColumn.DisplayMemberPath);
                                                                    if (objectProp != null)
                                                                    {
                                                                        var temp2 = objectProp.GetValue(temp, null);
                                                                        if (temp2 != null)
                                                                            boundValue = temp2.ToString();
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Here the bound value is itself treated as the
                                                        // displayed object, and its DisplayMemberPath
                                                        // property supplies the text. The column's
                                                        // ItemsSource is not used in this branch.
                                                        if (!string.IsNullOrEmpty(cmbColumn.DisplayMemberPath))
                                                        {
                                                            PropertyInfo p = boundProperyValue.GetType().GetProperty(cmbColumn.DisplayMemberPath);
                                                            if (p != null)
                                                            {
                                                                var temp = p.GetValue(boundProperyValue, null);
                                                                if (temp != null)
                                                                    boundValue = temp.ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // When there is no DisplayMemberPath here, the cell
                                                            // gets the selected value's own text.
                                                            boundValue = boundProperyValue.ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    } 
                                    #endregion
                                }
                                else if (gridColumnTemp is DataGridCheckBoxColumn)
                                {
                                    #region
                                    // This branch comes before the general bound-column branch on
                                    // purpose, so that check box values get localized yes/no text.
                                    // A null value, such as the third state of a three-state box,
                                    // gives an empty cell.
                                    var ccolumn = gridColumnTemp as DataGridCheckBoxColumn;
                                    boundBinding = ccolumn.Binding as Binding;
                                    if (boundBinding != null)
                                    {
                                        PropertyInfo prop = null;
                                        if (!string.IsNullOrEmpty(boundBinding.Path.Path))
                                        {
                                            prop = dataSource.GetType().GetProperty(boundBinding.Path.Path);
                                            if (prop != null)
                                            {
                                                var objectVal = prop.GetValue(dataSource, null);
                                                if (objectVal != null)
                                                {
                                                    boundValue = Convert.ToString(objectVal);
                                                    // The bool text is replaced before the converter
                                                    // runs. A converter therefore receives "是" or "否",
                                                    // not a bool or "True"/"False".
                                                    if (boundValue == "False")
                                                        boundValue = "否";
                                                    else if (boundValue == "True")
                                                        boundValue = "是";
                                                }
                                                else
                                                    boundValue = string.Empty;
                                            }
                                        }

                                        if (boundBinding.Converter != null)
                                        {
                                            if (!string.IsNullOrEmpty(boundValue))
                                            {
                                                boundValue = boundBinding.Converter.Convert(boundValue, typeof(string),
                                                                                            boundBinding.ConverterParameter,
                                                                                            boundBinding.ConverterCulture).
                                                                                            ToString();
                                            }
                                            else
                                            {
                                                boundValue = boundBinding.Converter.Convert(dataSource, typeof(string),
                                                                                            boundBinding.ConverterParameter,
                                                                                            boundBinding.ConverterCulture).
                                                                                            ToString();
                                            }
                                        }

                                        // Unlike the other branches, StringFormat is applied to
                                        // any non-empty text here, not only to dates. The argument
                                        // is a string, so format specifiers have no effect, and
                                        // only the surrounding text is added. For example, "Value:
                                        // {0}" turns "是" into "Value: 是".
                                        if (boundBinding.StringFormat != null)
                                        {
                                            if (!string.IsNullOrEmpty(boundValue))
                                            {
                                                boundValue = string.Format(boundBinding.StringFormat, boundValue);
                                            }
                                        }
                                    } 
                                    #endregion
                                }
                                else if (gridColumnTemp is DataGridBoundColumn)
                                {
                                    #region
                                    // This branch catches bound columns not tested above, such as
                                    // DataGridHyperlinkColumn. It uses the same reflection,
                                    // converter and DateTime-only StringFormat steps as the text
                                    // column.
                                    var bcolumn = gridColumnTemp as DataGridBoundColumn;
                                    boundBinding = bcolumn.Binding as Binding;
                                    if (boundBinding != null)
                                    {
                                        PropertyInfo prop = null;
                                        if (!string.IsNullOrEmpty(boundBinding.Path.Path))
                                        {
                                            prop = dataSource.GetType().GetProperty(boundBinding.Path.Path);
                                            if (prop != null)
                                            {
                                                var objectVal = prop.GetValue(dataSource, null);
                                                if (objectVal != null)
                                                    boundValue = Convert.ToString(objectVal);
                                                else
                                                    boundValue = string.Empty;
                                            }
                                        }

                                        if (boundBinding.Converter != null)
                                        {
                                            if (!string.IsNullOrEmpty(boundValue))
                                            {
                                                boundValue = boundBinding.Converter.Convert(boundValue, typeof(string),
                                                                                            boundBinding.ConverterParameter,
                                                                                            boundBinding.ConverterCulture).
                                                                                            ToString();
                                            }
                                            else
                                            {
                                                boundValue = boundBinding.Converter.Convert(dataSource, typeof(string),
                                                                                            boundBinding.ConverterParameter,
                                                                                            boundBinding.ConverterCulture).
                                                                                            ToString();
                                            }
                                        }

                                        if (boundBinding.StringFormat != null)
                                        {
                                            if (!string.IsNullOrEmpty(boundValue) && prop != null && prop.PropertyType.FullName == "System.DateTime")
                                            {
                                                boundValue = string.Format(boundBinding.StringFormat, Convert.ToDateTime(boundValue));
                                            }
                                        }
                                    } 
                                    #endregion
                                }

                                // The per-row text list is filled in column order, in step with
                                // the cells being written.
                                lstColText.Add(boundValue);

                                // The value is always put as a string, so numbers and dates land
                                // in the sheet as text, not as numeric or date cells. The cell's
                                // column index matches its header column because both counters
                                // start at 1 and advance once per visible column.
                                cells[iLineIdx, iCellIdx].PutValue(boundValue);

                                iCellIdx++;
                            }
                        }
                    }

                    // The dialog opens only after the whole sheet is built, so a large grid is
                    // fully processed even if the user then cancels. The file name is prefilled
                    // with excelName. AddExtension supplies .xlsx when the user types a name
                    // without it, and OverwritePrompt asks before replacing an existing file.
                    var sfileSave = new SaveFileDialog
                    {
                        Filter = "Excel (*.XLSX)|*.xlsx",
                        RestoreDirectory = true,
                        AddExtension = true,
                        OverwritePrompt = true,
                        CheckPathExists = true,
                        FileName = excelName
                    };
                    // ShowDialog returns a nullable bool, and Value is true only when the user
                    // confirms a path.
                    if (sfileSave.ShowDialog().Value)         //询问工作簿保存的路径
                    {
                        // Aspose.Cells picks the output format from the file extension, which the
                        // filter and AddExtension keep as .xlsx.
                        book.Save(sfileSave.FileName);
                    }
                    else
                    {
                        // Cancelling returns without saving. The built workbook is simply dropped,
                        // and no message is shown.
                        return;
                    }
                }
                catch (COMException)
                {
                    // A COMException anywhere in the try block is reported through
                    // FrmShowError.Show, passing a title, a message and a caption. The method then
                    // ends without saving.
                    FrmShowError.Show("导出过程出错", "Excel组件加载失败，请安装Microsoft Office Excel 2003以上版本", "系统信息");
                }
                finally
                {
                }
            }

        }
    }
}
