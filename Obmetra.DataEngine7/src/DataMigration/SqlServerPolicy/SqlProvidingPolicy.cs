using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obmetra.DataEngine7.DataMigration.SqlServerPolicy
{
    /// <summary>
    /// SqlServer取数策略：依次执行数据源的取数语句，各结果集按顺序命名为取数包中的表；
    /// 语句中的 @参数名 取自运行参数。单表数据源的数据为 DataTable，多表为 DataSet。
    /// </summary>
    public class SqlProvidingPolicy : PolicySetting
    {
        /// <summary>
        /// 取数
        /// </summary>
        public override PolicyType PolicyType
        {
            get { return PolicyType.Providing; }
        }

        /// <summary>
        /// 取数
        /// </summary>
        public override void Run()
        {
            ProviderContext context = (ProviderContext)Context;
            SqlProviderArgs args = (SqlProviderArgs)context.Provider.GetProviderArgs();
            DataSet data = new DataSet();
            using (SqlConnection conn = new SqlConnection(context.ConStr))
            {
                foreach (SqlTablePackInfo pack in args.TablePacks)
                {
                    SqlCommand cmd = new SqlCommand(pack.Sql, conn);
                    foreach (KeyValuePair<string, object> paramter in context.Paramters)
                    {
                        if (pack.Sql.Contains("@" + paramter.Key))
                            cmd.Parameters.AddWithValue("@" + paramter.Key, paramter.Value ?? DBNull.Value);
                    }
                    DataSet packData = new DataSet();
                    new SqlDataAdapter(cmd).Fill(packData);
                    for (int i = 0; i < pack.Tables.Count; i++)
                    {
                        DataTable table = packData.Tables[0];
                        packData.Tables.Remove(table);
                        table.TableName = pack.Tables[i].Name;
                        data.Tables.Add(table);
                    }
                }
            }
            context.Data = args.Type == MigrationType.SqlServer ? (object)data.Tables[0] : data;
        }
    }
}
