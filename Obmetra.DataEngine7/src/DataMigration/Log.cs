using System;
using System.Data.Common;
using System.Linq;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 迁移日志：一级为计划的一次运行（DM_LogPlan），二级为运行中的迁移操作（DM_LogPlanSub），三级为消息（DM_LogMessage）
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 日志库的数据库名
        /// </summary>
        public static readonly string logDbName = DatabaseName(LogDb.DbKey);

        /// <summary>
        /// 迁移配置库的数据库名
        /// </summary>
        public static readonly string dmDbName = DatabaseName(MigrationCommon.DbKey);

        /// <summary>
        /// 记下计划开始运行
        /// </summary>
        public void BeginPlan(string runId, string planCode, string message)
        {
            LogDb.GetLogDal<LogPlanEntity>().Add(new LogPlanEntity { RunId = runId, PlanCode = planCode, BeginTime = DateTime.Now }, false);
            Write(runId, message, LogType.Message, planCode);
        }

        /// <summary>
        /// 记下计划运行结束
        /// </summary>
        public void EndPlan(string runId, string message)
        {
            LogPlanEntity plan = LogDb.GetLogDal<LogPlanEntity>().Get(a => a.RunId == runId, false);
            plan.EndTime = DateTime.Now;
            LogDb.GetLogDal<LogPlanEntity>().Update(plan);
            Write(runId, message, LogType.Message, plan.PlanCode);
        }

        /// <summary>
        /// 记下一个迁移操作成功
        /// </summary>
        public void FinishOperate(string runId, string mappingCode, string message)
        {
            WriteOperate(runId, mappingCode, PlanStatus.Finished, message);
        }

        /// <summary>
        /// 记下一个迁移操作失败
        /// </summary>
        public void FailingOperate(string runId, string mappingCode, string message)
        {
            WriteOperate(runId, mappingCode, PlanStatus.Failed, message);
        }

        /// <summary>
        /// 写一条消息；计划的日志类型设置（DM_PlanLogType）关掉了该类型时不写
        /// </summary>
        public void Write(string runId, string message, LogType type, string planCode)
        {
            PlanLogTypeEntity setting = MigrationCommon.GetDal<PlanLogTypeEntity>().Get(a => a.PlanCode == planCode && a.logType == type, false);
            if (setting != null && !setting.isWrite)
                return;
            LogDb.GetLogDal<LogMessageEntity>().Add(new LogMessageEntity
            {
                KeyId = Guid.NewGuid().ToString(),
                RunId = runId,
                Message = message,
                OpTime = DateTime.Now
            }, false);
        }

        /// <summary>
        /// 数据源、目标源写一条消息；计划取自该次运行
        /// </summary>
        public void Write(string runId, string contextId, string message, LogType type, string code)
        {
            LogPlanEntity plan = LogDb.GetLogDal<LogPlanEntity>().Get(a => a.RunId == runId, false);
            Write(runId, message, type, plan == null ? null : plan.PlanCode);
        }

        void WriteOperate(string runId, string mappingCode, PlanStatus status, string message)
        {
            LogDb.GetLogDal<LogPlanSubEntity>().Add(new LogPlanSubEntity
            {
                KeyId = Guid.NewGuid().ToString(),
                RunId = runId,
                MappingCode = mappingCode,
                Status = status,
                Direction = message,
                OpTime = DateTime.Now
            }, false);
        }

        static string DatabaseName(string dbKey)
        {
            string connString = MigrationCommon.GetConnString(dbKey);
            if (connString == null)
                return null;
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connString;
            string key = new[] { "Database", "Initial Catalog" }.FirstOrDefault(builder.ContainsKey);
            return key == null ? null : Convert.ToString(builder[key]);
        }
    }
}
