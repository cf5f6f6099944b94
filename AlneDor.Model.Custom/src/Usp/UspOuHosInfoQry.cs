using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊就诊记录查询结果
    /// </summary>
    [Serializable]
    public class UspOuHosInfoQry : BaseModel
    {
        public int PatID { get; set; }
        public string PatName { get; set; }
        public DateTime RegTime { get; set; }
    }
}
