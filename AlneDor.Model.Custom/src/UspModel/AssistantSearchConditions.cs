using System;

namespace AlneDor.Model.Custom.UspModel
{
    /// <summary>
    /// 助理查询条件
    /// </summary>
    [Serializable]
    public class AssistantSearchConditions
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationId { get; set; }
    }
}
