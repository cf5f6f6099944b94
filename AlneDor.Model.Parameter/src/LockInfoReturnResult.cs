using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 锁定信息返回结果
    /// </summary>
    [Serializable]
    public class LockInfoReturnResult
    {
        /// <summary>
        /// Can修改
        /// </summary>
        public bool CanModify { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
    }
}
