using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 远程培训课程查询
    /// </summary>
    [Serializable]
    public class RtCourseQry : BaseModel
    {
        public string GroupNo { get; set; }

        public bool IsMyCourse { get; set; }
    }
}
