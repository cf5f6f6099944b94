using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 申诉记录
    /// </summary>
    [Serializable]
    public class BsAppealHistory : BaseModel
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime SendTime { get; set; }

        /// <summary>
        /// 专家
        /// </summary>
        public int SpecialistId { get; set; }

        /// <summary>
        /// 用户
        /// </summary>
        public int UserId { get; set; }
    }
}
