using System.Collections;

namespace AlneDor.Client.Base.BaseForm.ViewModel
{
    /// <summary>
    /// 基础数据表格的一列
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
        /// 属性类型（"bool"、"DateTime"、"string"、"int" ...）
        /// </summary>
        public string PropertyType { get; set; }

        /// <summary>
        /// 下拉列的候选项（含Key与Value），非下拉列为空
        /// </summary>
        public IEnumerable LstContent { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 最大长度，0为不限
        /// </summary>
        public int Length { get; set; }
    }
}
