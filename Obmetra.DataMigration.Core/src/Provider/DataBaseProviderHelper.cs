using System.Linq;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.DatabaseAccess;
using Obmetra.DataMigration.Core.Util;

namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// 数据库供应商助手的公共部分；名称的引用写法与试连语句由各数据库实现
    /// </summary>
    public abstract class DataBaseProviderHelper : IProviderHelper
    {
        /// <summary>
        /// 依附的数据库供应商
        /// </summary>
        public DataBaseProvider TheProvider { get; set; }

        /// <summary>
        /// 取整表：映射到的供应商字段，另加主键值列 KeyId_
        /// </summary>
        public abstract string GetOneTableSql(TableMapping tableMap);

        /// <summary>
        /// 取主表增量，列为 KeyId_、Status_ 与映射字段（删除的行只有主键有值）
        /// </summary>
        public abstract DbCommand GetMainTableNewDataSql(TableMapping tableMap, string receiverVN, string providerVN, string sourceName = "");

        /// <summary>
        /// 取辅助表中外键落在主表增量主键值中的行
        /// </summary>
        public DbCommand GetSubTableNewDataSql(DbCommand getMainTableCmd, TableMapping tableMap)
        {
            string foreignKey = TheProvider.Relation.assistantTables.First(a => a.tableName == tableMap.ProviderTable.Name).foreignKey;
            DbCommand cmd = new DbCommand();
            cmd.strSql = GetOneTableSql(tableMap) + " WHERE " + Quote(foreignKey) + " IN (SELECT m." + Quote("KeyId_") + " FROM (" + getMainTableCmd.strSql + ") m)";
            cmd.Parameters.AddRange(getMainTableCmd.Parameters);
            return cmd;
        }

        /// <summary>
        /// 供应商当前版本号（sql）
        /// </summary>
        public abstract string GetProviderVersionNumberSql();

        /// <summary>
        /// 数据库的可用连接；连接或查询失败时抛出
        /// </summary>
        public bool IsUsable()
        {
            DmDbProvider dbAdapter = new DmDbProvider().Init(TheProvider.DBAreaID, TheProvider.DBKey);
            dbAdapter.GetDbHelper().ExcuteQuery(UsableSql, null);
            return true;
        }

        /// <summary>
        /// 试连用的查询语句
        /// </summary>
        protected abstract string UsableSql { get; }

        /// <summary>
        /// 表名或字段名的引用写法
        /// </summary>
        protected abstract string Quote(string name);

        /// <summary>
        /// 映射到的供应商字段；主键字段按 keyColumn 的格式写出
        /// </summary>
        protected string FieldList(TableMapping tableMap, string alias, string keyColumn)
        {
            string key = tableMap.ProviderTable.SinglePrimaryKey;
            return string.Join(", ", tableMap.FieldMappings.Where(f => f.ProviderField != null)
                .Select(f => f.ProviderField.FieldName).Distinct()
                .Select(name => name == key ? string.Format(keyColumn, name) : alias + Quote(name)));
        }
    }
}
