/*
 * Reads migration logs from the log database for display and polling. It can fetch message logs in
 * a time window, fetch only messages or plan sub-log rows newer than the last poll, list plan
 * runs, and list compensation rows with optional filters. Most queries use LINQ over LogDb's query
 * provider. Three methods build raw SQL that joins the log database (Log.logDbName) with the DM
 * database (Log.dmDbName) and map each DataRow by hand. The two polling methods keep a time cursor
 * per instance, so the same LogSelector must be reused between polls to get only new rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Linq.Expressions;
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.Logs
{
    /// <summary>
    /// 迁移日志查询类
    /// </summary>
    public class LogSelector
    {
        /// <summary>
        /// Cursor for GetLestestLog: the OpTime of the newest message already returned. It is null
        /// until the first call, which sets it to the current time, so the first poll returns only
        /// messages logged after that moment.
        /// </summary>
        private DateTime? _lastMessageOptime = null;
        /// <summary>
        /// Separate cursor for GetLestestPlanLog, so polling one kind of log never moves the
        /// other's position.
        /// </summary>
        private DateTime? _lastPlanOptime = null;
        /// <summary>
        /// 获取日志信息
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IList<LogMessageEntity> GetLogMessage(DateTime? begin, DateTime? end)
        {
            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                var query = LogDb.GetLogDbProvider().GetQuery<LogMessageEntity>();
                // If begin is null the method returns null rather than an empty list, even when
                // end is given, so callers must check for null.
                if (begin != null)
                {
                    // The lower bound is exclusive and the upper bound is inclusive, so
                    // back-to-back windows such as (9:00, 10:00] and (10:00, 11:00] neither
                    // overlap nor skip a row.
                    var source = query.Where(a => a.OpTime > begin.Value);
                    if (end != null) source = source.Where(a => a.OpTime <= end.Value);
                    return source.ToList();
                }
                return null;
            }
        }
        /// <summary>
        /// 获取最新的消息日志
        /// </summary>
        /// <returns></returns>
        public IList<LogMessageEntity> GetLestestLog()
        {
            // Example: a first call at 10:00 sets the cursor to 10:00 and returns only rows with
            // OpTime after 10:00.
            if (_lastMessageOptime == null) _lastMessageOptime = DateTime.Now;
            using (MigrationCommon.GetDbProvider())
            {
                var query = LogDb.GetLogDbProvider().GetQuery<LogMessageEntity>();
                // The comparison is strict and the order is ascending, so the last element is the
                // newest row. Rows stamped exactly at the cursor time are not returned on the next
                // poll.
                var source = query.Where(a => a.OpTime > _lastMessageOptime.Value).OrderBy(a => a.OpTime);
                var logs = source.ToList();

                // The cursor moves only when rows arrive; an empty poll leaves it unchanged, so
                // the next call searches the same range again.
                if (logs.Count > 0)
                    _lastMessageOptime = logs[logs.Count - 1].OpTime;
                return logs;
            }
        }
        /// <summary>
        /// 获取故障恢复后续执行日志
        /// </summary>
        /// <returns></returns>
        public IList<LogPlanSubView> GetLestestPlanLog()
        {
            if (_lastPlanOptime == null) _lastPlanOptime = DateTime.Now;
            using (IDbProvider conn = MigrationCommon.GetDbProvider())
            {
                // The inner join with DM_Mapping supplies OperatorCode, so sub-log rows with no
                // matching MappingCode are left out. The cursor value is passed as the @P0
                // parameter, while the database names are concatenated into the text.
                string sql = @"select a.Direction AS Direction,a.KeyId AS KeyId,a.MappingCode AS MappingCode,
                  b.OperatorCode AS OperatorCode,a.OpTime AS OpTime,a.RunId AS RunId,a.Status AS Status 
                  from " + Log.logDbName + @".dbo.DM_LogPlanSub a Join " + Log.dmDbName + @".dbo.DM_Mapping b 
                  on a.MappingCode = b.MappingCode where (a.OpTime > @P0) order by a.OpTime ASC ";

                var dbParameterCollection = new DbParameterCollection();
                dbParameterCollection.Add(new DbParameter() { Name = "@P0", Value = _lastPlanOptime });
                // The provider is cast to IDbProviderExtend to reach its raw SQL helper. Only the
                // first table of the returned DataSet is read.
                DataSet ds = (conn as IDbProviderExtend).GetDbHelper().ExcuteQuery(sql, dbParameterCollection);
                List<LogPlanSubView> res = new List<LogPlanSubView>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Text columns use + "" so a DBNull becomes an empty string, and a null OpTime
                    // becomes DateTime.MinValue. Status is read as an int and cast to PlanStatus,
                    // so a null Status makes Convert.ToInt32 return 0.
                    res.Add(new LogPlanSubView()
                    {
                        Direction = dr["Direction"] + "",
                        KeyId = dr["KeyId"] + "",
                        MappingCode = dr["MappingCode"] + "",
                        OperatorCode = dr["OperatorCode"] + "",
                        OpTime = dr["OpTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["OpTime"]),
                        RunId = dr["RunId"] + "",
                        Status = (PlanStatus)Convert.ToInt32(dr["Status"])
                    });
                }
                // The SQL sorts by OpTime ascending, so the last row carries the newest OpTime and
                // becomes the next cursor.
                if (res.Count > 0)
                    _lastPlanOptime = res[res.Count - 1].OpTime;
                return res;
            }
        }
        /// <summary>
        /// 查询执行计划日志
        /// </summary>
        /// <returns></returns>
        public IList<LogPlanEntity> GetPlanLog()
        {
            var dal = LogDb.GetLogDal<LogPlanEntity>();
            // Keeps only plan logs whose BeginTime has a value, that is, runs that have started.
            return dal.GetList(a => a.BeginTime != default(DateTime?), false);
        }
        /// <summary>
        /// 执行计划执行情况
        /// </summary>
        /// <param name="pPlanCode">执行计划代码</param>
        /// <param name="pStrat">开始时间</param>
        /// <param name="pEnd">结束时间</param>
        /// <returns></returns>
        public IList<LogPlanView> GetPlanView(string pPlanCode, DateTime pStrat, DateTime pEnd)
        {
            var query = LogDb.GetLogDbProvider().GetQuery<LogPlanEntity>();
            // Both time bounds are exclusive, and only runs of the given plan code are kept; the
            // newest EndTime comes first.
            var source = query.Where(a => a.BeginTime > pStrat && a.BeginTime < pEnd && a.PlanCode == pPlanCode).OrderByDescending(a => a.EndTime);
            // Projects to LogPlanView in the query, so only the four listed columns are filled.
            var source2 = source.Select(a => new LogPlanView { BeginTime = a.BeginTime, EndTime = a.EndTime, PlanCode = a.PlanCode, RunId = a.RunId });
            return source2.ToList();
        }
        /// <summary>
        /// 执行计划执行情况
        /// </summary>
        /// <returns></returns>
        public IList<LogPlanView> GetPlanView()
        {
            var query = LogDb.GetLogDbProvider().GetQuery<LogPlanEntity>();
            // Same projection without filters: every started run, with the latest BeginTime first.
            var source = query.Where(a => a.BeginTime != default(DateTime?)).OrderByDescending(a => a.BeginTime);
            var source2 = source.Select(a => new LogPlanView { BeginTime = a.BeginTime, EndTime = a.EndTime, PlanCode = a.PlanCode, RunId = a.RunId });
            return source2.ToList();
        }
        /// <summary>
        /// 执行计划补偿
        /// </summary>
        /// <param name="planCode"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IList<PlanCommpensateView> GetPlanCommpensateVeiw(string planCode, DateTime? begin, DateTime? end)
        {
            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                // The always-true "where 1=1" lets each optional filter below be appended as " and
                // ..." without checking whether a WHERE clause already exists.
                var sql = @"select a.BeginTime AS BeginTime,a.EndTime AS EndTime,a.PlanCode AS PlanCode,a.RunId AS RunId,b.KeyId AS KeyId,
                  b.OperatorCode AS OperatorCode,b.ParentId AS ParentId,b.Sql AS Sql,b.Xml AS Xml,b.XmlSchema AS XmlSchema,b.TableName AS TableName 
                  from " + Log.logDbName + ".dbo.DM_LogPlan a Join " + Log.dmDbName + ".dbo.DM_SqlCommpensate b on a.RunId = b.RunId where 1=1";


                var dbParameterCollection = new DbParameterCollection();
                // An empty planCode means no plan filter. A null planCode throws a
                // NullReferenceException here, because .Length is read directly.
                if (planCode.Length > 0)
                {
                    sql += " and a.PlanCode=@PlanCode ";
                    dbParameterCollection.Add(new DbParameter() { Name = "@PlanCode", Value = planCode });
                }
                if (begin != null)
                {
                    // Here both BeginTime bounds are inclusive, unlike the half-open window in
                    // GetLogMessage. Both bounds are matched against BeginTime, not EndTime.
                    sql += " and a.BeginTime>=@BeginTime ";
                    dbParameterCollection.Add(new DbParameter() { Name = "@BeginTime", Value = begin });
                }
                if (end != null)
                {
                    sql += " and a.BeginTime<=@EndTime ";
                    dbParameterCollection.Add(new DbParameter() { Name = "@EndTime", Value = end });
                }

                // Every filter value goes in as a named parameter, and each parameter is added in
                // the same branch that adds its condition, so the SQL and the collection always
                // match.
                DataSet ds = (dbProvider as IDbProviderExtend).GetDbHelper().ExcuteQuery(sql, dbParameterCollection);
                List<PlanCommpensateView> res = new List<PlanCommpensateView>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Missing times become DateTime.MinValue and missing text becomes an empty
                    // string, so callers never see null fields in the returned rows.
                    res.Add(new PlanCommpensateView()
                    {
                        BeginTime = dr["BeginTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["BeginTime"]),
                        EndTime = dr["EndTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["EndTime"]),
                        PlanCode = dr["PlanCode"] + "",
                        RunId = dr["RunId"] + "",
                        KeyId = dr["KeyId"] + "",
                        OperatorCode = dr["OperatorCode"] + "",
                        ParentId = dr["ParentId"] + "",
                        Sql = dr["Sql"] + "",
                        Xml = dr["Xml"] + "",
                        XmlSchema = dr["XmlSchema"] + "",
                        TableName = dr["TableName"] + ""
                    });
                }
                return res;
            }
        }

        /// <summary>
        /// 执行计划补偿
        /// </summary>
        /// <param name="planCode"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IList<PlanCommpensateView> GetPlanCommpensateBackupVeiw(string planCode, DateTime? begin, DateTime? end)
        {
            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                // The query is the same as in GetPlanCommpensateVeiw, but it reads the
                // DM_SqlCommpensateBackup table; the filters and the row mapping are also the
                // same.
                var sql = @"select a.BeginTime AS BeginTime,a.EndTime AS EndTime,a.PlanCode AS PlanCode,a.RunId AS RunId,
                    b.KeyId AS KeyId,b.OperatorCode AS OperatorCode,b.ParentId AS ParentId,b.Sql AS Sql,
                    b.Xml AS Xml,b.XmlSchema AS XmlSchema,b.TableName AS TableName 
                    from " + Log.logDbName + ".dbo.DM_LogPlan a Join " + Log.dmDbName + @".dbo.DM_SqlCommpensateBackup  b
                    on a.RunId = b.RunId where 1=1";

                var dbParameterCollection = new DbParameterCollection();
                // Same rules as the live version: an empty planCode skips the filter, and a null
                // planCode throws.
                if (planCode.Length > 0)
                {
                    sql += " and a.PlanCode=@PlanCode ";
                    dbParameterCollection.Add(new DbParameter() { Name = "@PlanCode", Value = planCode });
                }
                if (begin != null)
                {
                    sql += " and a.BeginTime>=@BeginTime ";
                    dbParameterCollection.Add(new DbParameter() { Name = "@BeginTime", Value = begin });
                }
                if (end != null)
                {
                    sql += " and a.BeginTime<=@EndTime ";
                    dbParameterCollection.Add(new DbParameter() { Name = "@EndTime", Value = end });
                }

                DataSet ds = (dbProvider as IDbProviderExtend).GetDbHelper().ExcuteQuery(sql, dbParameterCollection);
                List<PlanCommpensateView> res = new List<PlanCommpensateView>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    res.Add(new PlanCommpensateView()
                    {
                        BeginTime = dr["BeginTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["BeginTime"]),
                        EndTime = dr["EndTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["EndTime"]),
                        PlanCode = dr["PlanCode"] + "",
                        RunId = dr["RunId"] + "",
                        KeyId = dr["KeyId"] + "",
                        OperatorCode = dr["OperatorCode"] + "",
                        ParentId = dr["ParentId"] + "",
                        Sql = dr["Sql"] + "",
                        Xml = dr["Xml"] + "",
                        XmlSchema = dr["XmlSchema"] + "",
                        TableName = dr["TableName"] + ""
                    });
                }
                return res;
            }
        }
    }

    /// <summary>
    /// 执行计划失败后续操作日志
    /// </summary>
    public class LogPlanSubView
    {
        /// <summary>
        /// Backing fields for the row shape that GetLestestPlanLog fills from its SQL join. OpTime
        /// is nullable here, but that mapping always stores a value, using DateTime.MinValue when
        /// the column is null.
        /// </summary>
        private String _OperatorCode;
        private String _KeyId;
        private String _RunId;
        private String _MappingCode;
        private PlanStatus _Status;
        private String _Direction;
        private DateTime? _OpTime;
        /// <summary>
        /// 操作名称
        /// </summary>
        public String OperatorCode
        {
            get { return _OperatorCode; }
            set { _OperatorCode = value; }
        }
        /// <summary>
        /// 操作主键ID
        /// </summary>
        public String KeyId
        {
            get { return _KeyId; }
            set { _KeyId = value; }
        }
        /// <summary>
        /// 执行计划批次号
        /// </summary>
        public String RunId
        {
            get { return _RunId; }
            set { _RunId = value; }
        }
        /// <summary>
        /// 方案代码
        /// </summary>
        public String MappingCode
        {
            get { return _MappingCode; }
            set { _MappingCode = value; }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public PlanStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// 执行方向
        /// </summary>
        public String Direction
        {
            get { return _Direction; }
            set { _Direction = value; }
        }
        /// <summary>
        /// 执行日期
        /// </summary>
        public DateTime? OpTime
        {
            get { return _OpTime; }
            set { _OpTime = value; }
        }
    }
}
