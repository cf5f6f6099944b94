using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医疗科室
    /// </summary>
    [Serializable]
    public class BsMedDept : BaseModel
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string Desc { get; set; }
    }
}
