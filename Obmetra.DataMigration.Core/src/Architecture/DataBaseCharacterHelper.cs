using System.Linq;
using System.Text.RegularExpressions;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 数据库特性工具的公共部分；类型转换与字面值写法由各数据库实现
    /// </summary>
    public abstract class DataBaseCharacterHelper : IDataBaseCharacterHelper
    {
        /// <summary>
        /// 默认值按接收字段的类型转换
        /// </summary>
        public object DefaultValueTypeConvert(FieldMapping fieldMap)
        {
            return ParameterValueTyped(fieldMap.ReceiverField.DataType, fieldMap.DefaultValue);
        }

        /// <summary>
        /// 把语句中的参数换成字面值（写法见 ToLiteral）
        /// </summary>
        public string ConvertSqlTextToNonParameter(Util.DbCommand OracleCommand)
        {
            string sql = OracleCommand.strSql;
            foreach (DbParameter parameter in OracleCommand.Parameters.OrderByDescending(p => p.Name.Length))
            {
                string pattern = Regex.Escape(parameter.Name) + (Regex.IsMatch(parameter.Name, @"\w$") ? @"(?!\w)" : "");
                string literal = ToLiteral(parameter.Value);
                sql = Regex.Replace(sql, pattern, m => literal);
            }
            return sql;
        }

        /// <summary>
        /// 将值转换为特定类型
        /// </summary>
        public abstract object ParameterValueTyped(string objType, object value);

        /// <summary>
        /// 值在该数据库语句中的字面写法
        /// </summary>
        protected abstract string ToLiteral(object value);
    }
}
