using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 门诊挂号信息统计
    /// </summary>
    [Serializable]
    public class UspOuHosinfo : BaseModel
    {
    }
}
