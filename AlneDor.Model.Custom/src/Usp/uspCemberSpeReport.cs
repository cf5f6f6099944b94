using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 会员专项报表
    /// </summary>
    [Serializable]
    public class uspCemberSpeReport : BaseModel
    {
    }
}
