using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 住院信息查询结果
    /// </summary>
    [Serializable]
    public class uspInHosInfoQry : BaseModel
    {
        public string YbRegNo { get; set; }
    }
}
