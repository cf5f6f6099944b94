namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 打开方式
    /// </summary>
    public enum EnumOpenType
    {
        /// <summary>
        /// 文本
        /// </summary>
        Text = 1
    }
}
