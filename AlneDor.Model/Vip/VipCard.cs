using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员卡
    /// </summary>
    [Serializable]
    public class VipCard : BaseModel
    {
        public DateTime BeginTime { get; set; }

        public string CardNo { get; set; }

        public string CardNumber { get; set; }

        public int CardStatus { get; set; }

        public int DeleteID { get; set; }

        public double Discount { get; set; }

        public DateTime EndTime { get; set; }

        public int IntroducerID { get; set; }

        public string IntroducerName { get; set; }

        public double IntroducerReward { get; set; }

        public int ModifyID { get; set; }

        public DateTime ModifyTime { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public int PatID { get; set; }

        public int Status { get; set; }

        public string VipCardNo { get; set; }

        public string VIPCode { get; set; }

        public int VipLevelID { get; set; }

        public int VipTypeID { get; set; }

        public string Code { get; set; }

        public double Balance { get; set; }

        public double Banlance1 { get; set; }

        public double Banlance2 { get; set; }

        public double RechargeAmount { get; set; }

        public double StartAmount { get; set; }

        /// <summary>
        /// 会员卡ID（即ID）
        /// </summary>
        public int VIPCardID
        {
            get { return ID; }
        }
    }
}
