// 代替外部框架 Obmetra.FrameWork7 的 SQL 执行助手：按连接串的 providerName 用 MySqlConnector（MariaDB）、
// System.Data.SqlClient 或 Oracle.DataAccess 连接；语句中的参数名按名换成驱动的参数。
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;
using Obmetra.FrameWork7.Services.ORM;
using DbParameterCollection = Obmetra.FrameWork7.Services.ORM.DbParameterCollection;

namespace Obmetra.FrameWork7.Helper.Database
{
    /// <summary>
    /// 执行 SQL；本线程在此连接串上有事务时用事务的连接（所属入口开始的事务中语句失败时回滚该事务），否则每次开关一条连接
    /// </summary>
    public class DbHelper
    {
        readonly DbProvider provider;

        public DbHelper(DbProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// 执行查询，结果为一个表的数据集
        /// </summary>
        public DataSet ExcuteQuery(string sql, DbParameterCollection parameters)
        {
            return Execute(sql, parameters, command =>
            {
                DataSet ds = new DataSet();
                DataTable table = new DataTable("Table");
                using (DbDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
                ds.Tables.Add(table);
                return ds;
            });
        }

        /// <summary>
        /// 执行语句，返回影响行数
        /// </summary>
        public int ExcuteNonQuery(string sql, DbParameterCollection parameters)
        {
            return Execute(sql, parameters, command => command.ExecuteNonQuery());
        }

        T Execute<T>(string sql, DbParameterCollection parameters, Func<DbCommand, T> run)
        {
            DbConnection current = provider.Connection;
            if (current != null)
            {
                try
                {
                    return Run(current, provider.Transaction, sql, parameters, run);
                }
                catch
                {
                    try
                    {
                        provider.Rollback();
                    }
                    catch (DbException)
                    {
                    }
                    throw;
                }
            }
            using (DbConnection connection = Open(provider.ProviderName, provider.ConnectionString))
                return Run(connection, null, sql, parameters, run);
        }

        static T Run<T>(DbConnection connection, DbTransaction transaction, string sql, DbParameterCollection parameters, Func<DbCommand, T> run)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = Bind(sql, parameters, command);
                return run(command);
            }
        }

        /// <summary>
        /// 语句中每个参数名（如 @P0、:Name#）换成驱动的参数 p0、p1 ...
        /// </summary>
        static string Bind(string sql, DbParameterCollection parameters, DbCommand command)
        {
            if (parameters == null)
                return sql;
            string marker = command is SqlCommand || command is MySqlCommand ? "@" : ":";
            int i = 0;
            foreach (Services.ORM.DbParameter parameter in parameters.OrderByDescending(p => p.Name.Length))
            {
                string name = "p" + i++;
                string pattern = Regex.Escape(parameter.Name) + (Regex.IsMatch(parameter.Name, @"\w$") ? @"(?!\w)" : "");
                sql = Regex.Replace(sql, pattern, marker + name);
                System.Data.Common.DbParameter p = command.CreateParameter();
                p.ParameterName = name;
                p.Value = parameter.Value ?? DBNull.Value;
                command.Parameters.Add(p);
            }
            return sql;
        }

        /// <summary>
        /// 按提供程序名打开连接；MariaDB 的会话设为 sql_mode=ORACLE
        /// </summary>
        internal static DbConnection Open(string providerName, string connectionString)
        {
            DbConnection connection;
            switch (providerName)
            {
                case "System.Data.SqlClient":
                    connection = new SqlConnection(connectionString);
                    break;
                case "Oracle.DataAccess.Client":
                    connection = new Oracle.DataAccess.Client.OracleConnection(connectionString);
                    break;
                default:
                    connection = new MySqlConnection(MySqlConnectionString(connectionString));
                    break;
            }
            try
            {
                connection.Open();
                if (connection is MySqlConnection)
                    SetSessionMode(connection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }

        internal static string MySqlConnectionString(string connectionString)
        {
            return new MySqlConnectionStringBuilder(connectionString) { AllowUserVariables = true }.ConnectionString;
        }

        internal static void SetSessionMode(DbConnection connection)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "set session sql_mode = 'ORACLE'";
                command.ExecuteNonQuery();
            }
        }
    }
}
