/*
 * Shows one migration run's logs and removes old plan-level logs. The caller sets RunId and the
 * header values on LogPlanView. SubLogs then loads the run's second-level entries, and MessageLog
 * loads its message entries, each on first read and filtered by RunId. Each list is kept after
 * that one load. LogDeleter removes plan-level log rows for a plan code whose end time falls
 * inside a window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;
namespace Obmetra.DataEngine7.DataMigration.Logs
{
    /// <summary>
    /// 日志显示和查询
    /// </summary>
    public class LogPlanView
    {
        /// <summary>
        ///三级日志
        /// </summary>
        List<LogMessageEntity> _messageLog;
        /// <summary>
        /// 二级日志
        /// </summary>
        List<LogPlanSubView> _subPlanLog;
        /// <summary>
        /// Both lazy loaders filter on this value, so RunId must be set before SubLogs or
        /// MessageLog is first read.
        /// </summary>
        string _runId;
        /// <summary>
        /// 运行计划的ID
        /// </summary>
        public string RunId
        {
            get
            {
                return _runId;
            }
            set
            {
                _runId = value;
            }
        }
        /// <summary>
        /// 计划
        /// </summary>
        string _planCode;
        /// <summary>
        /// 获取计划
        /// </summary>
        public string PlanCode
        {
            get
            {
                return _planCode;
            }
            set
            {
                _planCode = value;
            }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        DateTime _beginTime;
        /// <summary>
        /// 获取开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                return _beginTime;
            }
            set
            {
                _beginTime = value;
            }
        }
        DateTime? _endTime;
        /// <summary>
        /// 获取运行结束时间
        /// </summary>
        public DateTime? EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
            }
        }

        /// <summary>
        /// On first read this joins DM_LogPlanSub with DM_Mapping on MappingCode, which supplies
        /// OperatorCode. The result is then cached, so changing RunId later does not reload it.
        /// </summary>
        public IList<LogPlanSubView> SubLogs
        {
            get
            {
                if (_subPlanLog == null)
                {
                    using (IDbProvider cdb = MigrationCommon.GetDbProvider())
                    {
                        string pInRunId = RunId;
                        // The run id is passed as parameter @P0, while the two database names are
                        // joined into the text. The inner join drops sub entries whose MappingCode
                        // has no DM_Mapping row.
                        DataSet ds = (cdb as IDbProviderExtend).GetDbHelper().ExcuteQuery("select a.Direction AS Direction,a.KeyId AS KeyId,a.MappingCode AS\r\n                            MappingCode,a.OpTime AS OpTime,a.RunId AS  RunId,a.Status AS Status,b.OperatorCode AS   OperatorCode \r\n                            from " + Log.logDbName + ".dbo.DM_LogPlanSub a join " + Log.dmDbName + ".dbo.DM_Mapping  b\r\n                            on a.MappingCode=b.MappingCode where a.RunId=@P0", new DbParameterCollection(){new DbParameter(){Name="@P0",Value=pInRunId}});
                        // The list is created only after the query returns, so a failed query
                        // leaves the cache null and the next read tries again.
                        _subPlanLog = new List<LogPlanSubView>();
                       
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // A row whose conversion throws is skipped and the others still load.
                            // For example, a NULL Status becomes "", Convert.ToInt32 throws, and
                            // that entry is left out.
                            try
                            {
                              
                                // Appending "" turns DBNull into an empty string for the text
                                // columns, and a NULL OpTime becomes DateTime.MinValue.
                                LogPlanSubView lp = new LogPlanSubView()
                                {
                                    Direction = dr["Direction"] + "",
                                    KeyId = dr["KeyId"] + "",
                                    MappingCode = dr["MappingCode"] + "",
                                    OpTime = dr["OpTime"] == System.DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["OpTime"]),
                                    RunId = dr["RunId"] + "",
                                    Status =(PlanStatus) Convert.ToInt32(dr["Status"] + ""),
                                    OperatorCode = dr["OperatorCode"] +""
                                };
                                _subPlanLog.Add(lp);
                            }
                            catch
                            {

                            }
                        }
                    }

                }
                return _subPlanLog;
            }
        }
        public List<LogMessageEntity> MessageLog
        {
            get
            {
                if (_messageLog == null)
                {
                    // The messages are fetched once through the DAL, filtered on this view's
                    // RunId, and then kept.
                    _messageLog = LogDb.GetLogDbProvider().GetDal<LogMessageEntity>().GetList(a => a.RunId == this.RunId).ToList();
                }
                return _messageLog;
            }
        }
    }
    public class LogDeleter
    {
        public static void DoDelete(string pPlanCode, DateTime pStrat, DateTime pEnd)
        {
            // Both bounds are exclusive: with pStrat at 1:00 and pEnd at 2:00, a run ending
            // exactly at 1:00 or 2:00 is kept.
            LogDb.GetLogDal<LogPlanEntity>().Delete(dd => dd.EndTime > pStrat && dd.EndTime < pEnd && dd.PlanCode == pPlanCode
                );
           
        }
    }
}
