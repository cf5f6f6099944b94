using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊沟通记录
    /// </summary>
    [Serializable]
    public class OuCommunicateLog : BaseModel
    {
        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Notify类型
        /// </summary>
        public int NotifyType { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 通话时长（hh:mm:ss）
        /// </summary>
        public string ServiceTime { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; set; }
    }
}
