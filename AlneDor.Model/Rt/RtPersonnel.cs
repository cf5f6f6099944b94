using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 远程培训人员
    /// </summary>
    [Serializable]
    public class RtPersonnel : BaseModel
    {
        public DateTime BirthDate { get; set; }

        public int DeptID { get; set; }

        public string Introduce { get; set; }

        public string JobTitle { get; set; }

        public string Mobile { get; set; }

        public int PersonID { get; set; }

        public byte[] Photo { get; set; }

        public string Sex { get; set; }
    }
}
