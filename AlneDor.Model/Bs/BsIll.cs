using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 病种
    /// </summary>
    [Serializable]
    public class BsIll : BaseModel
    {
        /// <summary>
        /// 详情
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// 项目列表
        /// </summary>
        public List<BsItemList> LstItemList { get; set; }

        /// <summary>
        /// 方法组
        /// </summary>
        public List<string> MethodGroup { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 病人组
        /// </summary>
        public string PatientGroup { get; set; }

        /// <summary>
        /// 治疗
        /// </summary>
        public string Treatment { get; set; }
    }
}
