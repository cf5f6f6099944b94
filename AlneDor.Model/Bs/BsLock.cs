using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 就诊锁
    /// </summary>
    [Serializable]
    public class BsLock : BaseModel
    {
        /// <summary>
        /// 就诊
        /// </summary>
        public int OuhosinfoId { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public int Version { get; set; }
    }
}
