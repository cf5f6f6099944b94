using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 中药处方模板明细
    /// </summary>
    [Serializable]
    public class ChineseRecipeDtl : BaseModel
    {
        /// <summary>
        /// 煎法类型
        /// </summary>
        public int CookType { get; set; }

        /// <summary>
        /// 剂量
        /// </summary>
        public double Dosage { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemID { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double PriceDiag { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int UnitDiagID { get; set; }

        /// <summary>
        /// 单位取药编号
        /// </summary>
        public int UnitTakeId { get; set; }

        /// <summary>
        /// 所属处方模板
        /// </summary>
        public int TmpRecipeEmrId { get; set; }
    }
}
