using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 中药方剂
    /// </summary>
    [Serializable]
    public class BsHerbalPrescription : BaseModel
    {
        /// <summary>
        /// 方剂的基础药
        /// </summary>
        public List<BsItemList> LstBase { get; set; }
    }
}
