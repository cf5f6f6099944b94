namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 输入码方式
    /// </summary>
    public enum EnumInputWay
    {
        /// <summary>
        /// Spell
        /// </summary>
        Spell = 1,
        /// <summary>
        /// Stroke
        /// </summary>
        Stroke = 2,
        /// <summary>
        /// Use录入编码Mode
        /// </summary>
        UseInputCodeMode = 3,
        /// <summary>
        /// 拼音码
        /// </summary>
        py = 4,
        /// <summary>
        /// 五笔码
        /// </summary>
        wb = 5
    }
}
