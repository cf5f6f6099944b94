using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊断模板
    /// </summary>
    [Serializable]
    public class BsDiagnose : BaseModel
    {
        /// <summary>
        /// 诊断
        /// </summary>
        public string Diagnose { get; set; }

        /// <summary>
        /// Examine
        /// </summary>
        public string Examine { get; set; }

        /// <summary>
        /// 史
        /// </summary>
        public string History { get; set; }

        /// <summary>
        /// 是否常用
        /// </summary>
        public bool IsCommon { get; set; }

        /// <summary>
        /// 主列表
        /// </summary>
        public List<BsDiagnoseDtl> mainList { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public string Orderby { get; set; }
    }
}
