using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace AlneDor.Tests.Migration
{
    /// <summary>
    /// 测试直接读写迁移所用的库（按 app.config 的连接名）
    /// </summary>
    static class MigrationDb
    {
        public static void Execute(string key, params string[] sqls)
        {
            using (MySqlConnection conn = Open(key))
            {
                foreach (string sql in sqls)
                {
                    using (MySqlCommand cmd = new MySqlCommand(sql, conn))
                        cmd.ExecuteNonQuery();
                }
            }
        }

        public static List<object[]> Rows(string key, string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (MySqlConnection conn = Open(key))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        static MySqlConnection Open(string key)
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings[key].ConnectionString);
            conn.Open();
            return conn;
        }
    }
}
