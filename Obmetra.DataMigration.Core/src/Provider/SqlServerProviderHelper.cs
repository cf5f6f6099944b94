using System;
using System.Text;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// SqlServer数据库供应商助手。增量数据取自 SqlServer 的变更跟踪（CHANGETABLE），
    /// 版本号为 CHANGE_TRACKING_CURRENT_VERSION()；Status_ 0 新增 1 修改 2 删除。
    /// </summary>
    public class SqlServerProviderHelper : DataBaseProviderHelper
    {
        /// <summary>
        /// 取整表：映射到的供应商字段，另加主键值列 KeyId_
        /// </summary>
        public override string GetOneTableSql(TableMapping tableMap)
        {
            return "SELECT " + FieldList(tableMap, "", "[{0}]") + ", [" + tableMap.ProviderTable.SinglePrimaryKey + "] AS KeyId_ FROM ["
                + tableMap.ProviderTable.Name + "]";
        }

        /// <summary>
        /// 取主表增量：接收者版本号之后、供应商版本号为止的变更行，列为 KeyId_、Status_ 与映射字段（删除的行只有主键有值）
        /// </summary>
        public override DbCommand GetMainTableNewDataSql(TableMapping tableMap, string receiverVN, string providerVN, string sourceName = "")
        {
            string table = tableMap.ProviderTable.Name;
            string key = tableMap.ProviderTable.SinglePrimaryKey;
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT CT.[" + key + "] AS KeyId_, CASE CT.SYS_CHANGE_OPERATION WHEN 'D' THEN 2 WHEN 'U' THEN 1 ELSE 0 END AS Status_, ");
            sql.Append(FieldList(tableMap, "T.", "CT.[{0}] AS [{0}]"));
            sql.Append(" FROM CHANGETABLE(CHANGES [" + table + "], @ReceiverVN#) AS CT LEFT JOIN [" + table + "] T ON T.[" + key + "] = CT.[" + key + "]");
            sql.Append(" WHERE CT.SYS_CHANGE_VERSION <= @ProviderVN#");
            DbCommand cmd = new DbCommand();
            cmd.strSql = sql.ToString();
            cmd.Parameters.Add(new DbParameter { Name = "@ReceiverVN#", Value = Math.Max(0, Convert.ToInt64(receiverVN)) });
            cmd.Parameters.Add(new DbParameter { Name = "@ProviderVN#", Value = Convert.ToInt64(providerVN) });
            return cmd;
        }

        /// <summary>
        /// 供应商当前版本号
        /// </summary>
        public override string GetProviderVersionNumberSql()
        {
            return "SELECT CHANGE_TRACKING_CURRENT_VERSION()";
        }

        /// <summary>
        /// 试连用的查询语句
        /// </summary>
        protected override string UsableSql
        {
            get { return "select getdate()"; }
        }

        /// <summary>
        /// 名称的引用写法
        /// </summary>
        protected override string Quote(string name)
        {
            return "[" + name + "]";
        }
    }
}
