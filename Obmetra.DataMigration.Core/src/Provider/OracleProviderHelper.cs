using System;
using System.Text;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// Oracle数据库供应商助手。增量数据来自变更记录表 XT_ChangeRecord（TABLENAME 表名、KEYVALUE 主键值、
    /// STATUS 0 新增 1 修改 2 删除、VERSION 递增版本号），由供应库的触发器写入。
    /// </summary>
    public class OracleProviderHelper : DataBaseProviderHelper
    {
        /// <summary>
        /// 取整表：映射到的供应商字段，另加主键值列 KeyId_
        /// </summary>
        public override string GetOneTableSql(TableMapping tableMap)
        {
            return "SELECT " + FieldList(tableMap, "", "\"{0}\"") + ", \"" + tableMap.ProviderTable.SinglePrimaryKey + "\" \"KeyId_\" FROM \""
                + tableMap.ProviderTable.Name + "\"";
        }

        /// <summary>
        /// 取主表增量：每个主键取到供应商版本号为止的最后一次变更，列为 KeyId_、Status_ 与映射字段（删除的行只有主键有值）
        /// </summary>
        public override DbCommand GetMainTableNewDataSql(TableMapping tableMap, string receiverVN, string providerVN, string sourceName = "")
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
        /// 供应商当前版本号（没有变更时为 0）
        /// </summary>
        public override string GetProviderVersionNumberSql()
        {
            return "SELECT COALESCE(MAX(VERSION), 0) FROM XT_ChangeRecord";
        }

        /// <summary>
        /// 试连用的查询语句
        /// </summary>
        protected override string UsableSql
        {
            get { return " select   sysdate   from   dual "; }
        }

        /// <summary>
        /// 名称的引用写法
        /// </summary>
        protected override string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
