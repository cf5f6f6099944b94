using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 随访患者查询结果
    /// </summary>
    [Serializable]
    public class FollowPatientQuery : BaseModel
    {

    }
}
