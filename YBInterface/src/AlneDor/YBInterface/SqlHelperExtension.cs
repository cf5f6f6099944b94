using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using AlneDor.Framework.Services;

namespace AlneDor.YBInterface
{
    /// <summary>
    /// ISqlHelper 的读取扩展
    /// </summary>
    internal static class SqlHelperExtension
    {
        /// <summary>
        /// 执行查询，返回 IDataReader（结果先读入表，读取器由调用方关闭）
        /// </summary>
        public static IDataReader ExecuteReader(this ISqlHelper sqlHelper, string sql, List<DbParameter> parameters)
        {
            return sqlHelper.ExecuteDataTable(sql, parameters).CreateDataReader();
        }
    }
}
