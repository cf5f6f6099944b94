using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医嘱执行记录
    /// </summary>
    [Serializable]
    public class BsExecutiveorder : BaseModel
    {
        /// <summary>
        /// 执行人
        /// </summary>
        public int Executiveid { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime Executivetime { get; set; }

        /// <summary>
        /// 是否执行
        /// </summary>
        public bool IsExecutive { get; set; }

        /// <summary>
        /// 处方明细
        /// </summary>
        public int Ourecipedtlid { get; set; }
    }
}
