// 代替 DataGrid 导出所用的外部表格库的单元格样式（只保存设置，写入单元格时交给 ClosedXML）。
using System.Collections.Generic;

namespace Aspose.Cells
{
    /// <summary>
    /// 样式集合：Add 新建一个样式并返回其下标
    /// </summary>
    public class StyleCollection
    {
        private readonly List<Style> _styles = new List<Style>();

        public int Add()
        {
            _styles.Add(new Style());
            return _styles.Count - 1;
        }

        public Style this[int index]
        {
            get { return _styles[index]; }
        }
    }

    /// <summary>
    /// 单元格样式
    /// </summary>
    public class Style
    {
        public Style()
        {
            Font = new Font();
            Borders = new BorderCollection();
        }

        public TextAlignmentType HorizontalAlignment { get; set; }

        public Font Font { get; private set; }

        /// <summary>
        /// 自动换行
        /// </summary>
        public bool IsTextWrapped { get; set; }

        public BorderCollection Borders { get; private set; }
    }

    /// <summary>
    /// 字体
    /// </summary>
    public class Font
    {
        public string Name { get; set; }

        public int Size { get; set; }

        public bool IsBold { get; set; }
    }

    /// <summary>
    /// 四条边框
    /// </summary>
    public class BorderCollection
    {
        private readonly Dictionary<BorderType, Border> _borders = new Dictionary<BorderType, Border>();

        public Border this[BorderType borderType]
        {
            get
            {
                if (!_borders.ContainsKey(borderType))
                    _borders[borderType] = new Border();
                return _borders[borderType];
            }
        }
    }

    /// <summary>
    /// 边框
    /// </summary>
    public class Border
    {
        public CellBorderType LineStyle { get; set; }
    }

    /// <summary>
    /// This stub defines only General and Center, unlike Aspose.Cells, which also has Left, Right,
    /// Justify and more.
    /// </summary>
    public enum TextAlignmentType
    {
        General,
        Center
    }

    public enum BorderType
    {
        LeftBorder,
        RightBorder,
        TopBorder,
        BottomBorder
    }

    /// <summary>
    /// This stub defines only None and Thin, unlike Aspose.Cells, which also has Medium, Thick,
    /// Dashed and more.
    /// </summary>
    public enum CellBorderType
    {
        None,
        Thin
    }
}
