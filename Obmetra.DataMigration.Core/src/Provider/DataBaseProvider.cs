using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.DatabaseAccess;
using Obmetra.DataMigration.Core.Receiver;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Provider
{
    /// <summary>
    /// 数据供应商,描述一个数据库数据供应商
    /// </summary>
    public class DataBaseProvider : DataProvider
    {
        /// <summary>
        /// 供应数据库区域
        /// </summary>
        public string DBAreaID { get; set; }

        /// <summary>
        /// 供应数据库连接键
        /// </summary>
        public string DBKey { get; set; }

        /// <summary>
        /// 数据库操作帮助
        /// </summary>
        [XmlIgnore]
        public IProviderHelper ProviderHelper { get; set; }

        /// <summary>
        /// 取数：全量时每个映射表取全部行；增量时取接收者版本号之后到供应商当前版本号之间变化的主表行及其辅助表行
        /// </summary>
        public override DataContainer GetData()
        {
            DmDbProvider dbProvider = new DmDbProvider().Init(DBAreaID, DBKey);
            if (!migrObj.IsOnlyNew)
            {
                DataContainer data = new DataContainer();
                foreach (TableMapping map in migrObj.Maps)
                    data.TheDate.Tables.Add(Query(dbProvider, ProviderHelper.GetOneTableSql(map), null, map.ProviderTable.Name));
                return data;
            }

            TableMapping mainMap = migrObj.Maps.First(m => m.ProviderTable.Name == Relation.mainTableName);
            string receiverVN = ((DataBaseReceiver)migrObj.Receiver).GetReceiverVersionNumber();
            string providerVN = Query(dbProvider, ProviderHelper.GetProviderVersionNumberSql(), null, "Version").Rows[0][0].ToString();
            VariationDataContainer variation = new VariationDataContainer();
            variation.VersionNumber = providerVN;
            DbCommand mainCmd = ProviderHelper.GetMainTableNewDataSql(mainMap, receiverVN, providerVN);
            variation.TheDate.Tables.Add(Query(dbProvider, mainCmd.strSql, mainCmd.Parameters, mainMap.ProviderTable.Name));
            foreach (TableMapping map in migrObj.Maps)
            {
                if (map == mainMap)
                    continue;
                DbCommand subCmd = ProviderHelper.GetSubTableNewDataSql(mainCmd, map);
                variation.TheDate.Tables.Add(Query(dbProvider, subCmd.strSql, subCmd.Parameters, map.ProviderTable.Name));
            }
            return variation;
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public override bool IsUsable()
        {
            return ProviderHelper.IsUsable();
        }

        static DataTable Query(DmDbProvider dbProvider, string sql, DbParameterCollection parameters, string tableName)
        {
            DataSet ds = dbProvider.GetDbHelper().ExcuteQuery(sql, parameters);
            DataTable table = ds.Tables[0];
            ds.Tables.Remove(table);
            table.TableName = tableName;
            return table;
        }
    }
}
