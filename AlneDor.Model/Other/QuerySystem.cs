using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 排队系统
    /// </summary>
    [Serializable]
    public class QuerySystem : BaseModel
    {
        public string DepartmentName { get; set; }

        public int DoctorId { get; set; }

        public string DoctorName { get; set; }

        public int Floor { get; set; }

        public bool IsActive { get; set; }

        public int MzregId { get; set; }

        public string Name { get; set; }

        public DateTime OperTime { get; set; }

        public int Unix { get; set; }
    }
}
