using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using AlneDor.Framework.Services;
using LinqToDB.Data;
using MySqlConnector;

namespace Orm
{
    /// <summary>
    /// SQL 执行器：像数据库驱动一样按名绑定语句中的 :name（及 @name）占位符，语句本身原样执行。
    /// 输入参数作为命令参数；输出参数作为会话变量 @name，执行后读回。事务期间用事务所在的连接。
    /// </summary>
    class SqlHelper : ISqlHelper
    {
        readonly Session session;
        readonly List<DbParameter> parameters = new List<DbParameter>();

        public SqlHelper(Session session)
        {
            this.session = session;
        }

        public DbConnection Connection
        {
            get
            {
                var builder = new MySqlConnectionStringBuilder(session.Options.ConnectionOptions.ConnectionString);
                return new MySqlConnection(builder.ConnectionString);
            }
        }

        public List<DbParameter> Parameters
        {
            get { return parameters; }
        }

        public void AddParameter(string name, object value)
        {
            parameters.Add(new MySqlParameter(Strip(name), value ?? DBNull.Value));
        }

        public void AddOutParameter(string name, int type)
        {
            parameters.Add(new MySqlParameter(Strip(name), null) { Direction = ParameterDirection.Output });
        }

        public void AddOutParameter(string name, OracleDbType type)
        {
            AddOutParameter(name, (int)type);
        }

        public int ExecuteNonQuery(string sql, List<DbParameter> parameters)
        {
            return Execute(sql, parameters, command => command.ExecuteNonQuery());
        }

        public DataTable ExecuteDataTable(string sql, List<DbParameter> parameters)
        {
            return Execute(sql, parameters, command =>
            {
                var table = new DataTable();
                using (DbDataReader reader = command.ExecuteReader())
                    table.Load(reader);
                return table;
            });
        }

        public object GetParameterValue(string name)
        {
            string key = Strip(name);
            DbParameter parameter = parameters.FirstOrDefault(p => string.Equals(p.ParameterName, key, StringComparison.OrdinalIgnoreCase));
            return parameter == null ? null : parameter.Value;
        }

        T Execute<T>(string sql, List<DbParameter> list, Func<DbCommand, T> run)
        {
            list = list ?? new List<DbParameter>();
            DataConnection transaction = session.Transaction;
            DataConnection connection = transaction ?? new DataConnection(session.Options);
            try
            {
                DbConnection db = connection.OpenDbConnection();
                List<DbParameter> outputs = list.Where(p => p.Direction != ParameterDirection.Input).ToList();
                if (outputs.Count > 0)
                    Run(db, transaction, "set " + string.Join(", ", outputs.Select(p => "@" + p.ParameterName + " = null")));
                T result;
                using (DbCommand command = db.CreateCommand())
                {
                    command.Transaction = transaction == null ? null : transaction.Transaction;
                    command.CommandText = Bind(sql, list);
                    foreach (DbParameter p in list.Where(p => p.Direction == ParameterDirection.Input))
                        command.Parameters.Add(new MySqlParameter(p.ParameterName, p.Value));
                    result = run(command);
                }
                if (outputs.Count > 0)
                {
                    using (DbCommand command = db.CreateCommand())
                    {
                        command.Transaction = transaction == null ? null : transaction.Transaction;
                        command.CommandText = "select " + string.Join(", ", outputs.Select(p => "@" + p.ParameterName));
                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            reader.Read();
                            for (int i = 0; i < outputs.Count; i++)
                                outputs[i].Value = reader.GetValue(i);
                        }
                    }
                }
                return result;
            }
            finally
            {
                if (transaction == null)
                    connection.Dispose();
            }
        }

        static void Run(DbConnection db, DataConnection transaction, string sql)
        {
            using (DbCommand command = db.CreateCommand())
            {
                command.Transaction = transaction == null ? null : transaction.Transaction;
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 把语句中对应参数的 :name 换成 @name（字符串、注释与 := 不动）
        /// </summary>
        static string Bind(string sql, List<DbParameter> list)
        {
            var names = new HashSet<string>(list.Select(p => p.ParameterName), StringComparer.OrdinalIgnoreCase);
            var sb = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '`')
                {
                    int end = sql.IndexOf(c, i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    sb.Append(sql, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int end = sql.IndexOf('\n', i);
                    end = end < 0 ? sql.Length : end;
                    sb.Append(sql, i, end - i);
                    i = end;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length : end + 2;
                    sb.Append(sql, i, end - i);
                    i = end;
                }
                else if (c == ':' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_') && (i == 0 || sql[i - 1] != ':'))
                {
                    int end = i + 1;
                    while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_'))
                        end++;
                    string name = sql.Substring(i + 1, end - i - 1);
                    sb.Append(names.Contains(name) ? "@" : ":").Append(name);
                    i = end;
                }
                else if ((char.IsLetter(c) || c == '_') && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_' || sql[i - 1] == '@')))
                {
                    // 命名实参 "name => 值" 去掉 "name =>"，按写出的次序作位置实参（MariaDB 无命名实参）
                    int end = i + 1;
                    while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_'))
                        end++;
                    int next = end;
                    while (next < sql.Length && char.IsWhiteSpace(sql[next]))
                        next++;
                    if (next + 1 < sql.Length && sql[next] == '=' && sql[next + 1] == '>')
                    {
                        i = next + 2;
                        while (i < sql.Length && char.IsWhiteSpace(sql[i]))
                            i++;
                    }
                    else
                    {
                        sb.Append(sql, i, end - i);
                        i = end;
                    }
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        static string Strip(string name)
        {
            return name.TrimStart(':', '@');
        }
    }
}
