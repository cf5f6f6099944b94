using System;
using System.Data;
using System.Data.OracleClient;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.OraclePolicy
{
    /// <summary>
    /// Oracle单表增量同步：Status_ 为删除的行按主键删除，其余行合并（有则更新、无则新增）；失败的行存为补偿数据
    /// </summary>
    public class OracleVarivationOperatingPolicy : OperatingPolicySetting
    {
        protected override void Operate(OperatorContext context)
        {
            OracleOperatorContext oracleContext = (OracleOperatorContext)context;
            OracleVarivationOperatorHelp helper = new OracleVarivationOperatorHelp(oracleContext, this);
            using (OracleConnection conn = new OracleConnection(context.ConStr))
            {
                conn.Open();
                foreach (DataRow dr in ((DataTable)context.Data).Rows)
                {
                    try
                    {
                        OracleCommandRunner.Execute(conn, null, helper.GetCommand(dr));
                    }
                    catch (Exception ex)
                    {
                        helper.CompensateData.Rows.Add(dr.ItemArray);
                        context.Log.Write(context.RunId, context.ContextId, "同步一行数据失败：" + ex.Message, LogType.Warning, oracleContext.OperatorCode);
                    }
                }
            }
            if (helper.CompensateData.Rows.Count > 0)
            {
                helper.SaveCompensateData();
                context.Succeeded = false;
            }
        }
    }

    /// <summary>
    /// Oracle主从表增量同步：每个主表行先清其从表行，删除状态的主表行随即删除，其余合并主表行并插入从表行，在一个事务中完成
    /// </summary>
    public class MultOracleVariationOperatingPolicy : OperatingPolicySetting
    {
        protected override void Operate(OperatorContext context)
        {
            OracleOperatorContext oracleContext = (OracleOperatorContext)context;
            MultOracleVariationOperatiorHelp helper = new MultOracleVariationOperatiorHelp(oracleContext, this);
            MultOracleOperatorEntity entity = MigrationCommon.GetDal<MultOracleOperatorEntity>().Get(where => where.Code == oracleContext.OperatorCode);
            string master = helper.MasterTable.TableName;
            using (OracleConnection conn = new OracleConnection(context.ConStr))
            {
                conn.Open();
                foreach (DataRow row in helper.MasterTable.Rows)
                {
                    OracleTransaction tran = conn.BeginTransaction();
                    try
                    {
                        foreach (RalationDetailEntity ralation in entity.Ralations)
                            OracleCommandRunner.Execute(conn, tran, helper.GetClearChildCommand(row, ralation.TableName));
                        if (Convert.ToInt32(row["Status_"].ToString()) == (int)VarivationStatus.Delete)
                        {
                            OracleCommandRunner.Execute(conn, tran, helper.GetCommandDelete(row, master));
                        }
                        else
                        {
                            OracleCommandRunner.Execute(conn, tran, helper.GetMainTableMergeCommand(row, master));
                            DataSet children = helper.GetData(row);
                            foreach (RalationDetailEntity ralation in entity.Ralations)
                            {
                                foreach (DataRow child in children.Tables[ralation.TableName].Rows)
                                    OracleCommandRunner.Execute(conn, tran, helper.GetSubTableInsertCommand(child, ralation.TableName));
                            }
                        }
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        context.Succeeded = false;
                        context.Log.Write(context.RunId, context.ContextId, "同步一组主从表数据失败：" + ex.Message, LogType.Warning, oracleContext.OperatorCode);
                    }
                }
            }
        }
    }
}
