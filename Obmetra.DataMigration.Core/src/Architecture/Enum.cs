using System.ComponentModel;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 脚本执行状态
    /// </summary>
    public enum ScriptState
    {
        /// <summary>
        /// 脚本开始执行
        /// </summary>
        Start,
        /// <summary>
        /// 脚本执行成功
        /// </summary>
        Succeed,
        /// <summary>
        /// 脚本执行失败
        /// </summary>
        Failure
    }

    /// <summary>
    /// 脚本执行端
    /// </summary>
    public enum ScriptPoint
    {
        /// <summary>
        /// 供应商
        /// </summary>
        Provider,
        /// <summary>
        /// 数据接收者
        /// </summary>
        Receiver
    }


    /// <summary>
    /// 迁移日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 消息
        /// </summary>
        [Description("消息")]
        Message = 1,
        /// <summary>
        /// 警告
        /// </summary>
        [Description("警告")]
        Warning = 2,
        /// <summary>
        /// 错误
        /// </summary>
        [Description("错误")]
        Error = 3
    }
}
