using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人来源统计
    /// </summary>
    [Serializable]
    public class uspPatientSource : BaseModel
    {
        public DateTime Date { get; set; }
        public bool IsHideIllness { get; set; }
        public string PatientSource { get; set; }
        public string PatName { get; set; }
    }
}
