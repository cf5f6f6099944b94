namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 数据库特性工具接口（将数据转换为各个数据库的特定类型和数据格式）
    /// </summary>
    public interface IDataBaseCharacterHelper
    {
        /// <summary>
        /// 将字段映射中的默认值转换为数据库对应类型（sql表达出来作为参数）
        /// </summary>
        /// <param name="fieldMap"></param>
        /// <returns></returns>
        object DefaultValueTypeConvert(FieldMapping fieldMap);

        /// <summary>
        /// 将sql中参数以非参数形式表达出来
        /// </summary>
        /// <param name="OracleCommand"></param>
        /// <returns></returns>
        string ConvertSqlTextToNonParameter(Util.DbCommand OracleCommand);

        /// <summary>
        /// 将值转换为特定类型
        /// </summary>
        /// <param name="objType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        object ParameterValueTyped(string objType, object value);
    }
}
