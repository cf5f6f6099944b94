namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 处方明细是否显示（医生开立的明细为显示）
    /// </summary>
    public enum EnumIsShow
    {
        /// <summary>
        /// 显示
        /// </summary>
        ShowData = 1
    }
}
