using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊患者分组
    /// </summary>
    [Serializable]
    public class OuPatientGroup : BaseModel
    {
        /// <summary>
        /// 疾病名称
        /// </summary>
        public string IllName { get; set; }

        /// <summary>
        /// Ouhosinfo编号
        /// </summary>
        public int OuhosinfoId { get; set; }

        /// <summary>
        /// 患者组
        /// </summary>
        public string PatientGroup { get; set; }

        /// <summary>
        /// XML编号
        /// </summary>
        public int XmlId { get; set; }
    }
}
