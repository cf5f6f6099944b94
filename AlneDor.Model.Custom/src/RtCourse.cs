using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 远程培训课程
    /// </summary>
    [Serializable]
    public class RtCourse : BaseModel
    {
        public bool IsOver { get; set; }

        public int TeacherID { get; set; }
    }
}
