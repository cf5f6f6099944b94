using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 远程培训报名人员
    /// </summary>
    [Serializable]
    public class RtApplyPerson : BaseModel
    {
    }
}
