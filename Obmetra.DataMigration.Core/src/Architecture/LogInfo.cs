namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 迁移日志
    /// </summary>
    public class LogInfo
    {
        /// <summary>
        /// 迁移项编码
        /// </summary>
        public string MigrObjCode { get; set; }

        /// <summary>
        /// 迁移计划编码
        /// </summary>
        public string MigrPlanCode { get; set; }

        /// <summary>
        /// 日志类型
        /// </summary>
        public LogType LogType { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Message { get; set; }
    }
}
