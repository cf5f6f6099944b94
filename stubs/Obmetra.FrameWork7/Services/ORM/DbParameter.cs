// 代替外部框架 Obmetra.FrameWork7 的 SQL 参数：名称连同前缀写在语句中（如 @P0、:Name#），执行时按名替换。
using System.Collections.Generic;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// SQL 参数
    /// </summary>
    public class DbParameter
    {
        /// <summary>
        /// 参数名（含前缀，与语句中的写法相同）
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// SQL 参数集合
    /// </summary>
    public class DbParameterCollection : List<DbParameter>
    {
    }
}
