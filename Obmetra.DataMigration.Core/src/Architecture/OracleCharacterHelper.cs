using System;
using System.Globalization;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// Oracle数据库特性工具
    /// </summary>
    public class OracleCharacterHelper : DataBaseCharacterHelper
    {
        /// <summary>
        /// 日期类型转为 DateTime，数值类型转为 decimal；空值为 DBNull
        /// </summary>
        public override object ParameterValueTyped(string objType, object value)
        {
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            string type = (objType ?? "").ToUpper();
            bool isDate = type.Contains("DATE") || type.Contains("TIMESTAMP");
            bool isNumber = type.Contains("NUMBER") || type.Contains("INT") || type.Contains("FLOAT") || type.Contains("DECIMAL");
            if ((isDate || isNumber) && string.IsNullOrWhiteSpace(value.ToString()))
                return DBNull.Value;
            if (isDate)
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            if (isNumber)
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>
        /// 字面值：字符串加引号，日期用 TO_DATE
        /// </summary>
        protected override string ToLiteral(object value)
        {
            if (value == null || value == DBNull.Value)
                return "NULL";
            if (value is DateTime)
                return "TO_DATE('" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "','YYYY-MM-DD HH24:MI:SS')";
            if (value is string)
                return "'" + ((string)value).Replace("'", "''") + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
