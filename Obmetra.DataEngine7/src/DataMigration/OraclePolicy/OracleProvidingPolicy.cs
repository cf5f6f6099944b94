using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

namespace Obmetra.DataEngine7.DataMigration.OraclePolicy
{
    /// <summary>
    /// Oracle取数策略：依次执行数据源的取数语句，各结果集按顺序命名为取数包中的表；
    /// 语句中的 :参数名 取自运行参数。单表数据源的数据为 DataTable，多表为 MultVariationData。
    /// </summary>
    public class OracleProvidingPolicy : PolicySetting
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
            OracleProviderArgs args = (OracleProviderArgs)context.Provider.GetProviderArgs();
            DataSet data = new DataSet();
            using (OracleConnection conn = new OracleConnection(context.ConStr))
            {
                foreach (OracleTablePackInfo pack in args.TablePacks)
                {
                    OracleCommand cmd = new OracleCommand(pack.Sql, conn);
                    foreach (KeyValuePair<string, object> paramter in context.Paramters)
                    {
                        if (pack.Sql.Contains(":" + paramter.Key))
                            cmd.Parameters.AddWithValue(paramter.Key, paramter.Value ?? DBNull.Value);
                    }
                    DataSet packData = new DataSet();
                    new OracleDataAdapter(cmd).Fill(packData);
                    for (int i = 0; i < pack.Tables.Count; i++)
                    {
                        DataTable table = packData.Tables[0];
                        packData.Tables.Remove(table);
                        table.TableName = pack.Tables[i].Name;
                        data.Tables.Add(table);
                    }
                }
            }
            context.Data = args.Type == MigrationType.Oracle ? (object)data.Tables[0] : new MultVariationData { ds = data };
        }
    }

    /// <summary>
    /// 执行命令：参数按名绑定，日期值以 'yyyy-mm-dd hh24:mi:ss' 格式的文本传入
    /// </summary>
    internal static class OracleCommandRunner
    {
        internal static void Execute(OracleConnection conn, OracleTransaction tran, dbCommand command)
        {
            using (OracleCommand cmd = conn.CreateCommand())
            {
                cmd.Transaction = tran;
                cmd.CommandText = command.strSql;
                foreach (Obmetra.FrameWork7.Services.ORM.DbParameter parameter in command.Parameters)
                {
                    object value = parameter.Value is DateTime
                        ? ((DateTime)parameter.Value).ToString(OracleCharacterHelper.DateFormat)
                        : parameter.Value ?? DBNull.Value;
                    cmd.Parameters.AddWithValue(parameter.Name.TrimStart(':'), value);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
