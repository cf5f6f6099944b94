using System.Collections;

namespace AlneDor.Toolkit.WPFTools
{
    /// <summary>
    /// 表格的一列
    /// </summary>
    public class Column
    {
        /// <summary>
        /// 列标题
        /// </summary>
        public string HeaderName { get; set; }

        /// <summary>
        /// 绑定的属性名
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// 属性类型（"string"、"long"、"DateTime"、"bool" ...）
        /// </summary>
        public string PropertyType { get; set; }

        /// <summary>
        /// 下拉列的候选项（含 Key 与 Value），非下拉列为空
        /// </summary>
        public IEnumerable LstContent { get; set; }
    }
}
