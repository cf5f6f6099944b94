// 代替外部库 ELinq 的 DbConfiguration（ELinq 无包可取）：映射配置交给 linq2db 的 MappingSchema。
using System;
using System.Collections.Generic;
using LinqToDB;
using LinqToDB.DataProvider.MySql;
using LinqToDB.Mapping;
using ELinq.Mapping.Fluent;

namespace ELinq
{
    /// <summary>
    /// 数据库配置：连接串、提供程序与实体映射。
    /// 未登记 ClassMap 的实体按约定映射：表名为类名，列名为属性名，ID 为自增主键。
    /// </summary>
    public class DbConfiguration
    {
        readonly FluentMappingBuilder builder;
        readonly HashSet<Type> mappedTypes = new HashSet<Type>();

        public DbConfiguration(string providerName, string connectionString)
        {
            ProviderName = providerName;
            ConnectionString = connectionString;
            MappingSchema = new MappingSchema();
            MappingSchema.AddMetadataReader(new ConventionMetadataReader(mappedTypes));
            builder = new FluentMappingBuilder(MappingSchema);
            // 只接 MySQL 系数据库（MariaDB）
            Options = new DataOptions()
                .UseMySql(connectionString, MySqlVersion.MariaDB10, MySqlProvider.MySqlConnector)
                .UseMappingSchema(MappingSchema);
        }

        public string ProviderName { get; private set; }

        public string ConnectionString { get; private set; }

        public MappingSchema MappingSchema { get; private set; }

        /// <summary>
        /// 建立上下文所用的 linq2db 选项
        /// </summary>
        public DataOptions Options { get; set; }

        /// <summary>
        /// 登记一个实体的流式映射
        /// </summary>
        public DbConfiguration AddClass<T>(ClassMap<T> map)
        {
            lock (mappedTypes)
            {
                mappedTypes.Add(typeof(T));
                map.Apply(builder);
                builder.Build();
            }
            return this;
        }

        public DbContext CreateDbContext()
        {
            return new DbContext(this);
        }
    }
}
