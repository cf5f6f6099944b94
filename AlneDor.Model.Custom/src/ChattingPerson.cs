using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 聊天联系人
    /// </summary>
    [Serializable]
    public class ChattingPerson : BaseModel
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 未已读数量
        /// </summary>
        public int UnReadCount { get; set; }

        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public string UserType { get; set; }
    }
}
