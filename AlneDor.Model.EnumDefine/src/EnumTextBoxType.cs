namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 文本框输入类型
    /// </summary>
    public enum EnumTextBoxType
    {
        /// <summary>
        /// Char
        /// </summary>
        Char = 1,
        /// <summary>
        /// 默认
        /// </summary>
        Default = 2,
        /// <summary>
        /// 号码AndPoint
        /// </summary>
        NumberAndPoint = 3,
        /// <summary>
        /// 价格
        /// </summary>
        价格 = 4,
        /// <summary>
        /// 实数
        /// </summary>
        实数 = 5,
        /// <summary>
        /// 数量
        /// </summary>
        数量 = 6,
        /// <summary>
        /// 整数
        /// </summary>
        整数 = 7,
        /// <summary>
        /// 整数5位
        /// </summary>
        整数5位 = 8,
        /// <summary>
        /// 时间
        /// </summary>
        时间 = 9,
        /// <summary>
        /// 比例
        /// </summary>
        比例 = 10,
        /// <summary>
        /// 金额
        /// </summary>
        金额 = 11
    }
}
