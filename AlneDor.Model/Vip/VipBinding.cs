using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员卡绑定
    /// </summary>
    [Serializable]
    public class VipBinding : BaseModel
    {
        public string CardNo { get; set; }

        public DateTime OperTime { get; set; }

        public string PatName { get; set; }

        public int VipCardID { get; set; }

        public int VipID { get; set; }

        public int Age { get; set; }

        public bool IsCardHolder { get; set; }

        public bool IsActive { get; set; }
    }
}
