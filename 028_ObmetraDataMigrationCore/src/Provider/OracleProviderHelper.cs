using System;
using System.Linq;
using System.Text;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.DatabaseAccess;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// Oracle数据库供应商助手。增量数据来自变更记录表 XT_ChangeRecord（TABLENAME 表名、KEYVALUE 主键值、
    /// STATUS 0 新增 1 修改 2 删除、VERSION 递增版本号），由供应库的触发器写入。
    /// </summary>
    public class OracleProviderHelper : IProviderHelper
    {
        /// <summary>
        /// 依附的数据库供应商
        /// </summary>
        public DataBaseProvider TheProvider { get; set; }

        /// <summary>
        /// 取整表：映射到的供应商字段，另加主键值列 KeyId_
        /// </summary>
        public string GetOneTableSql(TableMapping tableMap)
        {
            return "SELECT " + FieldList(tableMap, "", "\"{0}\"") + ", \"" + tableMap.ProviderTable.SinglePrimaryKey + "\" \"KeyId_\" FROM \""
                + tableMap.ProviderTable.Name + "\"";
        }

        /// <summary>
        /// 取主表增量：每个主键取到供应商版本号为止的最后一次变更，列为 KeyId_、Status_ 与映射字段（删除的行只有主键有值）
        /// </summary>
        public DbCommand GetMainTableNewDataSql(TableMapping tableMap, string receiverVN, string providerVN, string sourceName = "")
        {
            string table = tableMap.ProviderTable.Name;
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT c.KEYVALUE \"KeyId_\", c.STATUS \"Status_\", ");
            sql.Append(FieldList(tableMap, "t.", "COALESCE(t.\"{0}\", c.KEYVALUE) \"{0}\""));
            sql.Append(" FROM XT_ChangeRecord c LEFT JOIN \"" + table + "\" t ON t.\"" + tableMap.ProviderTable.SinglePrimaryKey + "\" = c.KEYVALUE");
            sql.Append(" WHERE c.TABLENAME = :TableName# AND c.VERSION > :ReceiverVN# AND c.VERSION <= :ProviderVN#");
            sql.Append(" AND c.VERSION = (SELECT MAX(d.VERSION) FROM XT_ChangeRecord d WHERE d.TABLENAME = c.TABLENAME");
            sql.Append(" AND d.KEYVALUE = c.KEYVALUE AND d.VERSION <= :ProviderVN#)");
            DbCommand cmd = new DbCommand();
            cmd.strSql = sql.ToString();
            cmd.Parameters.Add(new DbParameter { Name = ":TableName#", Value = table });
            cmd.Parameters.Add(new DbParameter { Name = ":ReceiverVN#", Value = Convert.ToInt64(receiverVN) });
            cmd.Parameters.Add(new DbParameter { Name = ":ProviderVN#", Value = Convert.ToInt64(providerVN) });
            return cmd;
        }

        /// <summary>
        /// 取辅助表中外键落在主表增量主键值中的行
        /// </summary>
        public DbCommand GetSubTableNewDataSql(DbCommand getMainTableCmd, TableMapping tableMap)
        {
            string foreignKey = TheProvider.Relation.assistantTables.First(a => a.tableName == tableMap.ProviderTable.Name).foreignKey;
            DbCommand cmd = new DbCommand();
            cmd.strSql = GetOneTableSql(tableMap) + " WHERE \"" + foreignKey + "\" IN (SELECT m.\"KeyId_\" FROM (" + getMainTableCmd.strSql + ") m)";
            cmd.Parameters.AddRange(getMainTableCmd.Parameters);
            return cmd;
        }

        /// <summary>
        /// 供应商当前版本号（没有变更时为 0）
        /// </summary>
        public string GetProviderVersionNumberSql()
        {
            return "SELECT COALESCE(MAX(VERSION), 0) FROM XT_ChangeRecord";
        }

        /// <summary>
        /// 数据库的可用连接；连接或查询失败时抛出
        /// </summary>
        public bool IsUsable()
        {
            DmDbProvider dbAdapter = new DmDbProvider().Init(TheProvider.DBAreaID, TheProvider.DBKey);
            dbAdapter.GetDbHelper().ExcuteQuery(" select   sysdate   from   dual ", null);
            return true;
        }

        /// <summary>
        /// 映射到的供应商字段；主键字段按 keyColumn 的格式写出
        /// </summary>
        static string FieldList(TableMapping tableMap, string alias, string keyColumn)
        {
            string key = tableMap.ProviderTable.SinglePrimaryKey;
            return string.Join(", ", tableMap.FieldMappings.Where(f => f.ProviderField != null)
                .Select(f => f.ProviderField.FieldName).Distinct()
                .Select(name => name == key ? string.Format(keyColumn, name) : alias + "\"" + name + "\""));
        }
    }
}
