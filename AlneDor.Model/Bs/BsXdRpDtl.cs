using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 协定处方明细
    /// </summary>
    [Serializable]
    public class BsXdRpDtl : BaseModel
    {
        /// <summary>
        /// 用量
        /// </summary>
        public double Dosage { get; set; }

        /// <summary>
        /// 组数量
        /// </summary>
        public int GroupNum { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public int ModiOperId { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModiTime { get; set; }

        /// <summary>
        /// 处方
        /// </summary>
        public int RecipeId { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public int UnitId { get; set; }

        /// <summary>
        /// 单位取药
        /// </summary>
        public int UnitTakeId { get; set; }

        /// <summary>
        /// 协定处方
        /// </summary>
        public int XdRpId { get; set; }
    }
}
