// 代替 DataGrid 导出所用的外部表格库（Aspose.Cells 的同名成员，行列下标从 0 起），实际工作交给 ClosedXML。
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    /// <summary>
    /// 工作簿：新建时带一张工作表
    /// </summary>
    public class Workbook
    {
        private readonly XLWorkbook _book = new XLWorkbook();

        public Workbook()
        {
            Worksheets = new WorksheetCollection();
            Worksheets.Add(new Worksheet(_book.Worksheets.Add("Sheet1")));
            Styles = new StyleCollection();
        }

        public WorksheetCollection Worksheets { get; private set; }

        public StyleCollection Styles { get; private set; }

        /// <summary>
        /// 保存为 xlsx 文件
        /// </summary>
        public void Save(string fileName)
        {
            _book.SaveAs(fileName);
        }
    }

    public class WorksheetCollection : List<Worksheet>
    {
    }

    /// <summary>
    /// 工作表
    /// </summary>
    public class Worksheet
    {
        internal Worksheet(IXLWorksheet sheet)
        {
            Cells = new Cells(sheet);
        }

        public Cells Cells { get; private set; }
    }

    /// <summary>
    /// 单元格集合，按 [行, 列] 取单元格（从 0 起）
    /// </summary>
    public class Cells
    {
        private readonly IXLWorksheet _sheet;

        internal Cells(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public Cell this[int row, int column]
        {
            get { return new Cell(_sheet.Cell(row + 1, column + 1)); }
        }
    }

    /// <summary>
    /// 单元格
    /// </summary>
    public class Cell
    {
        private readonly IXLCell _cell;

        internal Cell(IXLCell cell)
        {
            _cell = cell;
        }

        /// <summary>
        /// 写入值（按文字写入）
        /// </summary>
        public void PutValue(object value)
        {
            _cell.Value = value == null ? Blank.Value : (XLCellValue)value.ToString();
        }

        public void SetStyle(Style style)
        {
            IXLStyle s = _cell.Style;
            if (style.HorizontalAlignment == TextAlignmentType.Center)
                s.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            if (style.Font.Name != null)
                s.Font.FontName = style.Font.Name;
            if (style.Font.Size > 0)
                s.Font.FontSize = style.Font.Size;
            s.Font.Bold = style.Font.IsBold;
            s.Alignment.WrapText = style.IsTextWrapped;
            s.Border.LeftBorder = ToXL(style.Borders[BorderType.LeftBorder].LineStyle);
            s.Border.RightBorder = ToXL(style.Borders[BorderType.RightBorder].LineStyle);
            s.Border.TopBorder = ToXL(style.Borders[BorderType.TopBorder].LineStyle);
            s.Border.BottomBorder = ToXL(style.Borders[BorderType.BottomBorder].LineStyle);
        }

        private static XLBorderStyleValues ToXL(CellBorderType lineStyle)
        {
            return lineStyle == CellBorderType.Thin ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
        }
    }
}
