using System;

namespace Logger
{
    /// <summary>
    /// 一条日志（表 ORM.LORVIRA_LOG，映射见 026 LogMaping）
    /// </summary>
    [Serializable]
    public class LogEntity
    {
        /// <summary>
        /// 日志主键
        /// </summary>
        public string LogID { get; set; }

        /// <summary>
        /// 主机
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWords { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        public string Level { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// 进程
        /// </summary>
        public string Process { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        public string TypeName { get; set; }
    }
}
