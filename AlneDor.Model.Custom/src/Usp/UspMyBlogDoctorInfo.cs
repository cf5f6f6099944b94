using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 我的博客医生信息
    /// </summary>
    [Serializable]
    public class UspMyBlogDoctorInfo : BaseModel
    {
        public int DocLevelID { get; set; }
        public string DoctorName { get; set; }
        public string Introduce { get; set; }
        public int LocationID { get; set; }
        public byte[] PictureSource { get; set; }
    }
}
