using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 发药记录汇总
    /// </summary>
    [Serializable]
    public class DrugDistributeAll : BaseModel
    {
        /// <summary>
        /// 未发药记录
        /// </summary>
        public List<OuDrugDistribute> NoOuDrugDistribute { get; set; }

        /// <summary>
        /// 已发药记录
        /// </summary>
        public List<OuDrugDistribute> OuDrugDistribute { get; set; }
    }
}
