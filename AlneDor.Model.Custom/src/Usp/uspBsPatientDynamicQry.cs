using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人动态查询结果
    /// </summary>
    [Serializable]
    public class uspBsPatientDynamicQry : BaseModel
    {
        public string Age { get; set; }
        public string Sex { get; set; }
    }
}
