using System;
using System.Data;
using System.Data.SqlClient;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.SqlServerPolicy
{
    /// <summary>
    /// SqlServer单表同步：逐行按主键更新或新增；失败的行存为补偿数据，目标源记为失败
    /// </summary>
    public class SqlSyncOperatingPolicy : OperatingPolicySetting
    {
        protected override void Operate(OperatorContext context)
        {
            SqlOperatorContext sqlContext = (SqlOperatorContext)context;
            SqlSyncOperatorHelper helper = new SqlSyncOperatorHelper(sqlContext, this);
            using (SqlConnection conn = new SqlConnection(context.ConStr))
            {
                conn.Open();
                foreach (DataRow dr in ((DataTable)context.Data).Rows)
                {
                    try
                    {
                        helper.GetCommand(conn, dr).ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        helper.CompensateData.Rows.Add(dr.ItemArray);
                        context.Log.Write(context.RunId, context.ContextId, "写入一行数据失败：" + ex.Message, LogType.Warning, sqlContext.OperatorCode);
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
    /// SqlServer主从表新增：每个主表行与其从表行在一个事务中插入；失败的主表行连同从表行存为补偿数据
    /// </summary>
    public class MultSqlOperatingPolicy : OperatingPolicySetting
    {
        protected override void Operate(OperatorContext context)
        {
            SqlOperatorContext sqlContext = (SqlOperatorContext)context;
            MultSqlOperatorHelper helper = new MultSqlOperatorHelper(sqlContext, this);
            MultSqlOperatorEntity entity = MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == sqlContext.OperatorCode);
            using (SqlConnection conn = new SqlConnection(context.ConStr))
            {
                conn.Open();
                foreach (DataRow master in helper.MasterTable.Rows)
                {
                    SqlTransaction tran = conn.BeginTransaction();
                    try
                    {
                        Execute(helper.GetCommand(conn, master, helper.MasterTable.TableName), tran);
                        DataSet children = helper.GetData(master);
                        foreach (RalationDetailEntity ralation in entity.Ralations)
                        {
                            foreach (DataRow child in children.Tables[ralation.TableName].Rows)
                                Execute(helper.GetCommand(conn, child, ralation.TableName), tran);
                        }
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        helper.CompensateData.Rows.Add(master.ItemArray);
                        context.Log.Write(context.RunId, context.ContextId, "写入一组主从表数据失败：" + ex.Message, LogType.Warning, sqlContext.OperatorCode);
                    }
                }
            }
            if (helper.CompensateData.Rows.Count > 0)
            {
                helper.SaveCompensateData();
                context.Succeeded = false;
            }
        }

        internal static void Execute(SqlCommand cmd, SqlTransaction tran)
        {
            cmd.Transaction = tran;
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// SqlServer主从表同步：每个主表行按主键更新或新增，其从表行先清后写，在一个事务中完成；失败的存为补偿数据
    /// </summary>
    public class MultSqlSyncOperatingPolicy : OperatingPolicySetting
    {
        protected override void Operate(OperatorContext context)
        {
            SqlOperatorContext sqlContext = (SqlOperatorContext)context;
            MultSqlSyncOperatorHelper helper = new MultSqlSyncOperatorHelper(sqlContext, this);
            MultSqlOperatorEntity entity = MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == sqlContext.OperatorCode);
            using (SqlConnection conn = new SqlConnection(context.ConStr))
            {
                conn.Open();
                foreach (DataRow master in helper.MasterTable.Rows)
                {
                    SqlTransaction tran = conn.BeginTransaction();
                    try
                    {
                        MultSqlOperatingPolicy.Execute(helper.GetCommand(conn, master, helper.MasterTable.TableName), tran);
                        DataSet children = helper.GetData(master);
                        foreach (RalationDetailEntity ralation in entity.Ralations)
                        {
                            MultSqlOperatingPolicy.Execute(helper.GetClearChildCommand(conn, master, ralation.TableName), tran);
                            foreach (DataRow child in children.Tables[ralation.TableName].Rows)
                                MultSqlOperatingPolicy.Execute(helper.GetCommand(conn, child, ralation.TableName), tran);
                        }
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        helper.CompensateData.Rows.Add(master.ItemArray);
                        context.Log.Write(context.RunId, context.ContextId, "同步一组主从表数据失败：" + ex.Message, LogType.Warning, sqlContext.OperatorCode);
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
}
