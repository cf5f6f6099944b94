namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库房出入类型
    /// </summary>
    public enum RoomInOutEnum
    {
        None = 0,
        /// <summary>
        /// 基本单位
        /// </summary>
        BasicUnit = 1
    }
}
