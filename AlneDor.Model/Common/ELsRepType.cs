namespace AlneDor.Model
{
    /// <summary>
    /// 执行类型
    /// </summary>
    public enum ELsRepType
    {
        /// <summary>
        /// 执行Give医疗
        /// </summary>
        ExeGiveMed = 1,
        /// <summary>
        /// 执行项目
        /// </summary>
        ExeItem = 3
    }
}
