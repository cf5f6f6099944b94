using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// SQL 执行器：语句中的 :name 占位符按名绑定参数（与数据库驱动一样），语句原样执行
    /// </summary>
    public interface ISqlHelper
    {
        DbConnection Connection { get; }

        List<DbParameter> Parameters { get; }

        void AddParameter(string name, object value);

        /// <summary>
        /// 输出参数；type 为 Oracle 数据类型代码（112 整数，126 字符串，121 游标）
        /// </summary>
        void AddOutParameter(string name, int type);

        void AddOutParameter(string name, OracleDbType type);

        int ExecuteNonQuery(string sql, List<DbParameter> parameters);

        DataTable ExecuteDataTable(string sql, List<DbParameter> parameters);

        object GetParameterValue(string name);
    }

    /// <summary>
    /// 数据库参数类型
    /// </summary>
    public enum DataBaseType
    {
        /// <summary>
        /// 游标
        /// </summary>
        Cursor = 121
    }

    /// <summary>
    /// Oracle 数据类型代码
    /// </summary>
    public enum OracleDbType
    {
        /// <summary>
        /// 游标
        /// </summary>
        RefCursor = 121
    }
}
