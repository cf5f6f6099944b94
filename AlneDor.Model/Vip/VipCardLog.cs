using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员卡日志
    /// </summary>
    [Serializable]
    public class VipCardLog : BaseModel
    {
        public string CancelReason { get; set; }

        public int CreateID { get; set; }

        public DateTime CreateTime { get; set; }

        public int? CancelID { get; set; }

        public DateTime? CancelTime { get; set; }

        public int? ModifyID { get; set; }

        public DateTime? ModifyTime { get; set; }
    }
}
