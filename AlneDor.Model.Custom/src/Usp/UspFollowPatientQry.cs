using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 回访记录查询结果
    /// </summary>
    [Serializable]
    public class UspFollowPatientQry : BaseModel
    {
    }
}
