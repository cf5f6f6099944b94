using System;
using System.Data.Common;
using ELinq;
using LinqToDB;
using MySqlConnector;

namespace Orm
{
    /// <summary>
    /// 数据库上下文的基类：子类在 RegisterMapping 中登记实体映射。
    /// 连接打开后会话设为 sql_mode=ORACLE，以便执行 Oracle 风格的 SQL。
    /// </summary>
    public class BaseDbContext
    {
        public BaseDbContext(string Provider, string ConnectString)
        {
            var builder = new MySqlConnectionStringBuilder(ConnectString) { AllowUserVariables = true };
            Configuration = new DbConfiguration(Provider, builder.ConnectionString);
            Configuration.Options = Configuration.Options.UseAfterConnectionOpened(SetSessionMode, null);
            Configuration.MappingSchema.AddMetadataReader(new ModelStateReader());
            RegisterMapping(Configuration);
        }

        public DbConfiguration Configuration { get; private set; }

        /// <summary>
        /// 登记实体映射；未登记的实体按约定映射（表名为类名、列名为属性名）
        /// </summary>
        public virtual void RegisterMapping(DbConfiguration DbConfiguration)
        {
        }

        static void SetSessionMode(DbConnection connection)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "set session sql_mode = 'ORACLE'";
                command.ExecuteNonQuery();
            }
        }
    }
}
