using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 病人查询结果
    /// </summary>
    [Serializable]
    public class uspPatientQry : BaseModel
    {
        public string Mobile { get; set; }
    }
}
