// 代替外部框架 Obmetra.FrameWork7 的字段特性：属性对应的列；没有此特性的属性不是列。
using System;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 属性对应的数据列
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldAttribute : Attribute
    {
        public FieldAttribute(string fieldName)
        {
            FieldName = fieldName;
            CanNull = true;
        }

        /// <summary>
        /// 列名
        /// </summary>
        public string FieldName { get; private set; }

        /// <summary>
        /// 是否主键
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// 是否可为空
        /// </summary>
        public bool CanNull { get; set; }
    }
}
