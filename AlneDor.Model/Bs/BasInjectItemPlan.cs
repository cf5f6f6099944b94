using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 疫苗接种计划
    /// </summary>
    [Serializable]
    public class BasInjectItemPlan : BaseModel
    {
        /// <summary>
        /// IsInject
        /// </summary>
        public bool? IsInject { get; set; }
    }
}
