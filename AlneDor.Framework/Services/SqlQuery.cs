using System;
using System.Data;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// SQL 查询
    /// </summary>
    public class SqlQuery
    {
        readonly IDataPersist dataRepository;
        readonly string sql;

        public SqlQuery(IDataPersist dataRepository, string sql)
        {
            this.dataRepository = dataRepository;
            this.sql = sql;
        }

        /// <summary>
        /// 唯一结果：第一行第一列，没有时为默认值
        /// </summary>
        public T UniqueResult<T>()
        {
            DataTable table = dataRepository.SqlHelper.ExecuteDataTable(sql, null);
            object value = table.Rows.Count == 0 ? null : table.Rows[0][0];
            if (value == null || value == DBNull.Value)
                return default(T);
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type);
        }
    }
}
