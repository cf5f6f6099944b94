using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊断模板明细
    /// </summary>
    [Serializable]
    public class BsDiagnoseDtl : BaseModel
    {
        /// <summary>
        /// 检查类型
        /// </summary>
        public string CheckType { get; set; }

        /// <summary>
        /// 常用名称
        /// </summary>
        public string CommonName { get; set; }

        /// <summary>
        /// 常用名称
        /// </summary>
        public int CommonNameId { get; set; }

        /// <summary>
        /// DiagnoseId
        /// </summary>
        public int DiagnoseId { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public List<BsItem> LstItem { get; set; }

        /// <summary>
        /// Relust
        /// </summary>
        public string Relust { get; set; }
    }
}
