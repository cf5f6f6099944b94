using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人基础信息查询结果：病人档案与照片
    /// </summary>
    [Serializable]
    public class uspBsPatient : BsPatient
    {
        public byte[] PatientPhoto { get; set; }
    }
}
