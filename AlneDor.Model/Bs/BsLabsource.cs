using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 检验标本
    /// </summary>
    [Serializable]
    public class BsLabsource : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
