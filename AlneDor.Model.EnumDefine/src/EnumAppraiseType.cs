namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 评价类型
    /// </summary>
    public enum EnumAppraiseType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 1
    }
}
