using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 科室
    /// </summary>
    [Serializable]
    public class BsDepartment : BaseModel
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }
    }
}
