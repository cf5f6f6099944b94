using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病历XML内容
    /// </summary>
    [Serializable]
    public class InEMRXml : BaseModel
    {
        /// <summary>
        /// 目录编号
        /// </summary>
        public int CatalogId { get; set; }

        /// <summary>
        /// 就诊编号
        /// </summary>
        public int HosId { get; set; }

        /// <summary>
        /// 入病历编号
        /// </summary>
        public int InEmrId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// XMLFleld
        /// </summary>
        public string XMLFleld { get; set; }

        /// <summary>
        /// XML值
        /// </summary>
        public string XMLValue { get; set; }
    }
}
