using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊所选用项目记录
    /// </summary>
    [Serializable]
    public class BsSelectedLocItemLog : BaseModel
    {
        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationID { get; set; }
    }
}
