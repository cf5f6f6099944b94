using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人基础信息查询结果
    /// </summary>
    [Serializable]
    public class uspBsPatient : BaseModel
    {
        public byte[] PatientPhoto { get; set; }
        public string WebUserCode { get; set; }
    }
}
