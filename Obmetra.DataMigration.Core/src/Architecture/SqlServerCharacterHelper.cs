using System;
using System.Globalization;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// SqlServer数据库特性工具
    /// </summary>
    public class SqlServerCharacterHelper : DataBaseCharacterHelper
    {
        /// <summary>
        /// 日期类型转为 DateTime，bit 转为 bool，数值类型转为 decimal；空值为 DBNull
        /// </summary>
        public override object ParameterValueTyped(string objType, object value)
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

        /// <summary>
        /// 字面值：字符串为 N'...'，日期为 'yyyy-MM-dd HH:mm:ss'
        /// </summary>
        protected override string ToLiteral(object value)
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
