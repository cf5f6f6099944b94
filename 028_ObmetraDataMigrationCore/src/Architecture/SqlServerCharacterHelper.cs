using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// SqlServer数据库特性工具
    /// </summary>
    public class SqlServerCharacterHelper : IDataBaseCharacterHelper
    {
        /// <summary>
        /// 默认值按接收字段的类型转换
        /// </summary>
        public object DefaultValueTypeConvert(FieldMapping fieldMap)
        {
            return ParameterValueTyped(fieldMap.ReceiverField.DataType, fieldMap.DefaultValue);
        }

        /// <summary>
        /// 把语句中的参数换成字面值（字符串为 N'...'，日期为 'yyyy-MM-dd HH:mm:ss'）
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
        /// 日期类型转为 DateTime，bit 转为 bool，数值类型转为 decimal；空值为 DBNull
        /// </summary>
        public object ParameterValueTyped(string objType, object value)
        {
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            string type = (objType ?? "").ToLower();
            bool isDate = type.Contains("date") || type.Contains("time");
            bool isBit = type == "bit";
            bool isNumber = type.Contains("int") || type.Contains("decimal") || type.Contains("numeric") || type.Contains("float")
                || type.Contains("real") || type.Contains("money");
            if ((isDate || isBit || isNumber) && string.IsNullOrWhiteSpace(value.ToString()))
                return DBNull.Value;
            if (isDate)
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            if (isBit)
                return value is bool ? value : (object)(Convert.ToString(value) == "1" || Convert.ToString(value).ToLower() == "true");
            if (isNumber)
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return value;
        }

        static string ToLiteral(object value)
        {
            if (value == null || value == DBNull.Value)
                return "NULL";
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is string)
                return "N'" + ((string)value).Replace("'", "''") + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
