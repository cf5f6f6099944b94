using System.ComponentModel;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 迁移类型（数据源与目标源的数据库种类）
    /// </summary>
    public enum MigrationType
    {
        /// <summary>
        /// SqlServer单表
        /// </summary>
        SqlServer = 1,
        /// <summary>
        /// SqlServer多表（主从表）
        /// </summary>
        MultipleSqlServer = 2,
        /// <summary>
        /// Oracle单表
        /// </summary>
        Oracle = 3,
        /// <summary>
        /// Oracle多表（主从表）
        /// </summary>
        MultipleOracle = 4
    }

    /// <summary>
    /// 策略类型（策略的执行时机）
    /// </summary>
    public enum PolicyType
    {
        /// <summary>
        /// 取数前
        /// </summary>
        BeforeProvider = 1,
        /// <summary>
        /// 取数
        /// </summary>
        Providing = 2,
        /// <summary>
        /// 导数
        /// </summary>
        Operating = 3,
        /// <summary>
        /// 导数成功后
        /// </summary>
        Success = 4,
        /// <summary>
        /// 导数失败后
        /// </summary>
        Failed = 5,
        /// <summary>
        /// 计划结束后
        /// </summary>
        PlanEnd = 6
    }

    /// <summary>
    /// 策略所属模块
    /// </summary>
    public enum MigrationModule
    {
        /// <summary>
        /// 数据源
        /// </summary>
        Provider = 1,
        /// <summary>
        /// 目标源
        /// </summary>
        Operator = 2
    }

    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        [Description("消息")]
        Message = 1,
        [Description("警告")]
        Warning = 2,
        [Description("错误")]
        Error = 3
    }

    /// <summary>
    /// 锁类型
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// 计划
        /// </summary>
        Plan = 1
    }

    /// <summary>
    /// 迁移操作（计划中的一步）的执行结果
    /// </summary>
    public enum PlanStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        Finished = 1,
        /// <summary>
        /// 失败
        /// </summary>
        Failed = 2
    }

    /// <summary>
    /// 增量数据行的变化（Status_ 列）
    /// </summary>
    public enum VarivationStatus
    {
        /// <summary>
        /// 新增
        /// </summary>
        Insert = 0,
        /// <summary>
        /// 修改
        /// </summary>
        Update = 1,
        /// <summary>
        /// 删除
        /// </summary>
        Delete = 2
    }
}
