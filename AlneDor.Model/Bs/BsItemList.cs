using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 病种项目清单
    /// </summary>
    [Serializable]
    public class BsItemList : BaseModel
    {
        /// <summary>
        /// 病种名称
        /// </summary>
        public string IllName { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public List<BsItem> LstItem { get; set; }

        /// <summary>
        /// 病人组
        /// </summary>
        public string PatientGroup { get; set; }

        /// <summary>
        /// 类型编码
        /// </summary>
        public string TypeCode { get; set; }

        /// <summary>
        /// UnDrugName
        /// </summary>
        public string UnDrugName { get; set; }

        /// <summary>
        /// 方式编码
        /// </summary>
        public string WayCode { get; set; }
    }
}
