using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 支付方式统计
    /// </summary>
    [Serializable]
    public class NoteCount : BaseModel
    {
        /// <summary>
        /// Note
        /// </summary>
        public System.Collections.Generic.List<AlneDor.Model.Custom.PropertyNote> Note { get; set; }
    }
}
