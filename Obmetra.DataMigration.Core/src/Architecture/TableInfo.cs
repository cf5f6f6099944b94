using System.Collections.Generic;
using System.Linq;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 数据表（供应商或接收者一端的表结构）
    /// </summary>
    public class TableInfo
    {
        public TableInfo()
        {
            Fields = new List<FieldInfo>();
        }

        /// <summary>
        /// 表名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 字段
        /// </summary>
        public List<FieldInfo> Fields { get; set; }

        /// <summary>
        /// 唯一的主键字段名（没有主键时为 null）
        /// </summary>
        public string SinglePrimaryKey
        {
            get
            {
                FieldInfo key = Fields.FirstOrDefault(f => f.IsPrimaryKey);
                return key == null ? null : key.FieldName;
            }
        }
    }

    /// <summary>
    /// 数据字段
    /// </summary>
    public class FieldInfo
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// 数据类型（数据库中的类型名，如 VARCHAR2、NUMBER、DATE）
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 是否可为空
        /// </summary>
        public bool CanNull { get; set; }

        /// <summary>
        /// 是否主键
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// 是否自增
        /// </summary>
        public bool IsAutoIncr { get; set; }
    }
}
