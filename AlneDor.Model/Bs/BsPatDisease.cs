using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病人病史
    /// </summary>
    [Serializable]
    public class BsPatDisease : BaseModel
    {
        /// <summary>
        /// 病史日期
        /// </summary>
        public DateTime DhDate { get; set; }

        /// <summary>
        /// 病史
        /// </summary>
        public int Dhid { get; set; }

        /// <summary>
        /// 病史名称
        /// </summary>
        public string DhName { get; set; }

        /// <summary>
        /// 病史类型
        /// </summary>
        public int DhType { get; set; }

        /// <summary>
        /// 病人
        /// </summary>
        public int Patid { get; set; }
    }
}
