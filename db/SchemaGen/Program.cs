using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlneDor.Framework.Model;
using AlneDor.Model;
using LinqToDB.Mapping;
using Orm;

namespace SchemaGen
{
    /// <summary>
    /// 生成建表语句：AlneDor.Model 程序集中的实体类（名称以 usp、Usp、View、PM、Pm 开头的查询与参数类除外）
    /// 与单据号配置 BillNoEntity、远程培训课程 RtCourse（052 中服务保存的实体），表名、列名、主键按 ORM 的映射（类名、属性名、ID 为自增主键）。
    /// </summary>
    static class Program
    {
        static readonly string[] skipPrefixes = { "usp", "Usp", "View", "PM", "Pm" };

        static void Main()
        {
            MappingSchema schema = new BaseDbContext("MySqlConnector", "Server=localhost").Configuration.MappingSchema;
            IEnumerable<Type> types = typeof(BaseModel).Assembly.GetTypes()
                .Where(t => t.IsClass && t.IsPublic && !t.IsAbstract && !t.IsGenericTypeDefinition && t != typeof(BaseModel)
                    && !skipPrefixes.Any(p => t.Name.StartsWith(p, StringComparison.Ordinal)))
                .OrderBy(t => t.Name, StringComparer.Ordinal)
                .Concat(new[] { typeof(BillNoEntity), typeof(AlneDor.Model.Custom.RtCourse) });
            var done = new HashSet<string>(StringComparer.Ordinal);
            var sb = new StringBuilder();
            sb.AppendLine("-- 由 db/SchemaGen 按实体类生成（表名为类名、列名为属性名、ID 为自增主键），勿手改");
            sb.AppendLine("USE alnedor;");
            foreach (Type type in types)
            {
                EntityDescriptor entity = schema.GetEntityDescriptor(type);
                if (!done.Add(entity.Name.Name) || entity.Columns.Count == 0)
                    continue;
                var lines = new List<string>();
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (ColumnDescriptor column in entity.Columns)
                {
                    // 列名不分大小写：只差大小写的两个属性共用一列，这样的实体须在模型中改正
                    if (names.Add(column.ColumnName))
                        lines.Add("  `" + column.ColumnName + "` " + SqlType(column));
                    else
                        Console.Error.WriteLine(type.FullName + "." + column.MemberName + " 与另一属性只差大小写");
                }
                List<ColumnDescriptor> keys = entity.Columns.Where(c => c.IsPrimaryKey).ToList();
                if (keys.Count > 0)
                    lines.Add("  PRIMARY KEY (" + string.Join(", ", keys.Select(k => "`" + k.ColumnName + "`")) + ")");
                sb.AppendLine("CREATE TABLE IF NOT EXISTS `" + entity.Name.Name + "` (");
                sb.AppendLine(string.Join(",\n", lines));
                sb.AppendLine(");");
            }
            Console.Out.Write(sb.ToString().Replace("\r\n", "\n"));
        }

        static string SqlType(ColumnDescriptor column)
        {
            Type type = column.MemberType;
            Type inner = Nullable.GetUnderlyingType(type);
            bool nullable = inner != null || !type.IsValueType;
            type = inner ?? type;
            if (type.IsEnum)
                type = Enum.GetUnderlyingType(type);
            string sql;
            if (type == typeof(int)) sql = "int";
            else if (type == typeof(long)) sql = "bigint";
            else if (type == typeof(short)) sql = "smallint";
            else if (type == typeof(byte)) sql = "tinyint unsigned";
            else if (type == typeof(bool)) sql = "tinyint(1)";
            else if (type == typeof(decimal)) sql = "decimal(18,4)";
            else if (type == typeof(double)) sql = "double";
            else if (type == typeof(float)) sql = "float";
            else if (type == typeof(DateTime)) sql = "datetime";
            else if (type == typeof(Guid)) sql = "char(36)";
            else if (type == typeof(byte[])) sql = "longblob";
            else if (type == typeof(TimeSpan)) sql = "time";
            else sql = column.IsPrimaryKey ? "varchar(100)" : "mediumtext";
            if (column.IsIdentity)
                return sql + " NOT NULL AUTO_INCREMENT";
            if (nullable && !column.IsPrimaryKey)
                return sql + " NULL";
            if (type == typeof(DateTime))
                return sql + " NOT NULL DEFAULT '1900-01-01 00:00:00'";
            return column.IsPrimaryKey ? sql + " NOT NULL" : sql + " NOT NULL DEFAULT 0";
        }
    }
}
