using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 远程培训课程人员
    /// </summary>
    [Serializable]
    public class RtCoursePerson : BaseModel
    {
        public DateTime ApplyTime { get; set; }

        public int CourseID { get; set; }

        public bool IsCancel { get; set; }

        public bool IsFree { get; set; }

        public bool IsTeacher { get; set; }

        public double PayAmount { get; set; }

        public DateTime PayTime { get; set; }

        public int PayType { get; set; }

        public int PID { get; set; }
    }
}
