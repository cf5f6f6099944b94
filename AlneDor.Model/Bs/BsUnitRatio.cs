using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 单位换算
    /// </summary>
    [Serializable]
    public class BsUnitRatio : BaseModel
    {
        /// <summary>
        /// 药品换算比
        /// </summary>
        public double DrugRatio { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationID { get; set; }

        /// <summary>
        /// UnitId1
        /// </summary>
        public int UnitId1 { get; set; }

        /// <summary>
        /// UnitId2
        /// </summary>
        public int UnitId2 { get; set; }
    }
}
