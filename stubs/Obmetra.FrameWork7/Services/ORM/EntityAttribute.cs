// 代替外部框架 Obmetra.FrameWork7 的实体特性：类对应的表名。
using System;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 实体对应的数据表
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EntityAttribute : Attribute
    {
        public EntityAttribute(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; private set; }
    }
}
