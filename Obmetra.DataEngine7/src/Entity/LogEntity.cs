/*
 * Maps the migration log tables to objects for the ORM. LogPlanEntity is one DM_LogPlan row per
 * run, keyed by RunId. LogPlanSubEntity is one DM_LogPlanSub row, keyed by KeyId and tied to its
 * run through RunId. On the first read of SubLogs, a run's sub entries are fetched through LogDb,
 * ordered by OpTime, and then kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.DataEngine7.DataMigration;

namespace Obmetra.DataEngine7.Entity
{
    /// <summary>
    /// 一级日志
    /// </summary>
    [Entity("DM_LogPlan")]
    public class LogPlanEntity
    {
        /// <summary>
        /// Cache for SubLogs; it stays null until the first read.
        /// </summary>
        IList<LogPlanSubEntity> _subLog;
        /// <summary>
        /// Primary key of DM_LogPlan; SubLogs matches sub rows on this value.
        /// </summary>
        string _runId;
        /// <summary>
        /// 运行计划的ID,唯一的玩意
        /// </summary>
        [Field("RunId", IsPrimaryKey = true)]
        public string RunId
        {
            get
            {
                return this._runId;
            }
            set
            {
                this._runId = value;
            }
        }
        string _planCode;
        /// <summary>
        /// 获取计划
        /// </summary>
        [Field("PlanCode")]
        public string PlanCode
        {
            get
            {
                return this._planCode;
            }
            set
            {
                this._planCode = value;
            }
        }
        DateTime _beginTime;
        /// <summary>
        /// 获取开始时间
        /// </summary>
        [Field("BeginTime")]
        public DateTime BeginTime
        {
            get
            {
                return this._beginTime;
            }
            set
            {
                this._beginTime = value;
            }
        }
        /// <summary>
        /// Nullable so that a run without a recorded end can be held.
        /// </summary>
        DateTime? _endTime;
        /// <summary>
        /// 获取运行结束时间
        /// </summary>
        [Field("EndTime")]
        public DateTime? EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }

        /// <summary>
        /// Loaded once per object, so later changes to RunId or new sub rows in the table are not
        /// seen by this instance.
        /// </summary>
        public IList<LogPlanSubEntity> SubLogs
        {
            get
            {
                if (_subLog == null)
                {
                    // Sorting by OpTime lists a run's sub entries in the order their times were
                    // logged.
                    this._subLog = LogDb.GetLogDbProvider().GetQuery<LogPlanSubEntity>().Where(a => a.RunId == this.RunId).OrderBy(a => a.OpTime).ToList();

                }
                return _subLog;
            }

        }

    }
    /// <summary>
    /// One sub entry of a run. LogPlanView reads this same table by hand so it can add OperatorCode
    /// from DM_Mapping.
    /// </summary>
    [Entity("DM_LogPlanSub")]
    public class LogPlanSubEntity
    {
        /// <summary>
        /// Primary key of DM_LogPlanSub; many entries can share one RunId, but each has its own
        /// KeyId.
        /// </summary>
        string _keyID;
        /// <summary>
        /// 唯一标志
        /// </summary>
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId
        {
            get
            {
                return this._keyID;
            }
            set
            {
                this._keyID = value;
            }
        }

        /// <summary>
        /// Links the entry to its LogPlanEntity row, and both LogPlanEntity.SubLogs and LogPlanView
        /// filter on it.
        /// </summary>
        string _runId;
        [Field("RunId")]
        public string RunId
        {
            get
            {
                return this._runId;
            }
            set
            {
                this._runId = value;
            }
        }
        string _mappingCode;
        [Field("MappingCode")]
        public string MappingCode
        {
            get
            {
                return this._mappingCode;
            }
            set
            {
                this._mappingCode = value;
            }
        }
        /// <summary>
        /// Held as PlanStatus here, while LogPlanView reads the same column as an integer and casts
        /// it.
        /// </summary>
        PlanStatus _status;
        [Field("Status")]
        public PlanStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }
        string _direction;
        [Field("Direction")]
        public string Direction
        {
            get
            {
                return this._direction;
            }
            set
            {
                this._direction = value;
            }
        }
        /// <summary>
        /// Nullable here, whereas LogPlanView maps a NULL OpTime to DateTime.MinValue.
        /// </summary>
        DateTime? _optime;
        [Field("OpTime")]
        public DateTime? OpTime
        {
            get
            {
                return this._optime;
            }
            set
            {
                this._optime = value;
            }
        }

    }
}
