using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人信息查询结果
    /// </summary>
    [Serializable]
    public class UspPatientQry : BaseModel
    {
        public string Phone { get; set; }
    }
}
