using System;
using System.Globalization;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.OraclePolicy
{
    /// <summary>
    /// Oracle数据类型处理：日期以 'yyyy-mm-dd hh24:mi:ss' 格式的文本传入并用 TO_DATE/TO_TIMESTAMP 转换
    /// </summary>
    internal static class OracleCharacterHelper
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// 参数在语句中的写法：日期类型包上 TO_DATE，时间戳包上 TO_TIMESTAMP
        /// </summary>
        internal static string TypeDispose(string parameter, string dataType)
        {
            string type = (dataType ?? "").ToUpper();
            if (type.Contains("TIMESTAMP"))
                return "TO_TIMESTAMP(" + parameter + ",'yyyy-mm-dd hh24:mi:ss')";
            if (type.Contains("DATE"))
                return "TO_DATE(" + parameter + ",'yyyy-mm-dd hh24:mi:ss')";
            return parameter;
        }

        /// <summary>
        /// 值按类型规整：日期为上述格式的文本（SYSDATE 为当前时间），数值为 decimal，其余原样
        /// </summary>
        internal static object ValueTypeDispose(string value, string dataType)
        {
            string type = (dataType ?? "").ToUpper();
            if (string.IsNullOrWhiteSpace(value))
                return value ?? "";
            if (type.Contains("DATE") || type.Contains("TIMESTAMP"))
            {
                DateTime date = value.Trim().ToUpper() == "SYSDATE" ? DateTime.Now : DateTime.Parse(value.Trim(), CultureInfo.InvariantCulture);
                return date.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            if (type.Contains("NUMBER") || type.Contains("INT") || type.Contains("FLOAT"))
                return decimal.Parse(value.Trim(), CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>
        /// 字段的默认值按类型规整
        /// </summary>
        internal static object DefaultValueTypeConvert(OracleFieldMappingEntity field)
        {
            return ValueTypeDispose(field.DefaultValue, field.DataType);
        }
    }

    /// <summary>
    /// 一个表的语句、参数与对应
    /// </summary>
    internal class OracleParamsInfo
    {
        internal string Sql { get; set; }
        internal Obmetra.FrameWork7.Services.ORM.DbParameterCollection Parameters { get; set; }
        internal OracleTableMappingEntity Entity { get; set; }
    }
}
