using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Util;
namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// 供应商工具接口
    /// </summary>
    public interface IProviderHelper
    {
        /// <summary>
        /// 根据表映射对象获取取该数据表数据的Sql语句（DataColumns顺序务必和TableMap.FieldMaps顺序一致）
        /// </summary>
        /// <param name="tableMap">表映射对象</param>
        /// <returns></returns>
        string GetOneTableSql(TableMapping tableMap);

        /// <summary>
        /// 获取获取指定前版本增量数据的命令
        /// </summary>
        /// <param name="tableMap"></param>
        /// <param name="receiverVN"></param>
        /// <param name="providerVN"></param>
        /// <returns></returns>
        DbCommand GetMainTableNewDataSql(TableMapping tableMap, string receiverVN, string providerVN, string sourceName = "");

        /// <summary>
        /// 获取获取获取主表增量数据后，定向获取子表数据的命令对象
        /// </summary>
        /// <param name="getMainTableCmd">获取主表增量数据结果集后的命令</param>
        /// <param name="tableMap"></param>
        /// <returns></returns>
        DbCommand GetSubTableNewDataSql(DbCommand getMainTableCmd, TableMapping tableMap);

        /// <summary>
        /// 获取获取供应商版本号（sql）
        /// </summary>
        /// <returns></returns>
        string GetProviderVersionNumberSql();

        /// <summary>
        /// 是否可用
        /// </summary>
        /// <returns></returns>
        bool IsUsable();
    }
}
