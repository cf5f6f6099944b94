using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科病历记录
    /// </summary>
    [Serializable]
    public class ToothMedicalRecords : BaseModel
    {
        public int CaseID { get; set; }
    }
}
