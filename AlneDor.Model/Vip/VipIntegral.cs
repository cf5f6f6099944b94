using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员积分
    /// </summary>
    [Serializable]
    public class VipIntegral : BaseModel
    {
        public string Comments { get; set; }

        public double Integral { get; set; }

        public int InvoID { get; set; }

        public bool IsActive { get; set; }

        public int OperId { get; set; }

        public string OperName { get; set; }

        public int OperStatus { get; set; }

        public DateTime OperTime { get; set; }

        public int OwnerId { get; set; }

        public int OwnerTypeId { get; set; }

        public int PatID { get; set; }

        public int VipCardID { get; set; }
    }
}
