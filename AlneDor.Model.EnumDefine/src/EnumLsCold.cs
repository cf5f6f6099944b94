namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 降温类型
    /// </summary>
    public enum EnumLsCold
    {
        /// <summary>
        /// Stored as codes starting at 1.
        /// </summary>
        风扇=1,
        空调=2
    }
}
