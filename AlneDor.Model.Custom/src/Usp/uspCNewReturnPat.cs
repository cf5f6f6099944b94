using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 新病人及复诊病人统计
    /// </summary>
    [Serializable]
    public class uspCNewReturnPat : BaseModel
    {
    }
}
