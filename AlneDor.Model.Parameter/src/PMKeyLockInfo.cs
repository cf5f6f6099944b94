using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 加锁信息参数
    /// </summary>
    [Serializable]
    public class PMKeyLockInfo
    {
        public int LockId { get; set; }

        public int LockedId { get; set; }

        public string LockHost { get; set; }
    }
}
