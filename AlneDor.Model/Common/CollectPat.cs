using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 收藏的患者
    /// </summary>
    [Serializable]
    public class CollectPat : BaseModel
    {
        /// <summary>
        /// 年龄
        /// </summary>
        public string Age { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorID { get; set; }

        /// <summary>
        /// 最后查看时间
        /// </summary>
        public DateTime LastSeeTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        public string Mark { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 操作
        /// </summary>
        public string Operation { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 患者类型
        /// </summary>
        public string PatType { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }
    }
}
