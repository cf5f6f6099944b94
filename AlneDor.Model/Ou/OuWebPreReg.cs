using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 网上预约挂号
    /// </summary>
    [Serializable]
    public class OuWebPreReg : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
