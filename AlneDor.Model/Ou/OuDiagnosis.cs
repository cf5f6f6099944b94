using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊诊断
    /// </summary>
    [Serializable]
    public class OuDiagnosis : BaseModel
    {
        /// <summary>
        /// 疾病编码
        /// </summary>
        public string DiseaseCode { get; set; }

        /// <summary>
        /// 疾病名称
        /// </summary>
        public string DiseaseName { get; set; }

        /// <summary>
        /// 体检Suggestion编号
        /// </summary>
        public int TJSuggestionId { get; set; }

        /// <summary>
        /// 病历编号
        /// </summary>
        public int MedicalRecordId { get; set; }
    }
}
