using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 当前发票号信息
    /// </summary>
    [Serializable]
    public class CurrInvoInfo : BaseModel
    {
        /// <summary>
        /// 当前发票号
        /// </summary>
        public string CurrInvoNo { get; set; }

        /// <summary>
        /// 键
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
