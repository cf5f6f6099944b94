using System;
using AlneDor.Model;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 公用数据
    /// </summary>
    [Serializable]
    public class BsCmmonData : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
