namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 进计价系统的医嘱类型
    /// </summary>
    public enum EnumAdviceTypeTallySystem
    {
        /// <summary>
        /// Long and Temp share 1 and 2 with other order enums; 12 matches AdviceNurse in
        /// EnumMarkType.
        /// </summary>
        All = 0,
        Long=1,
        Temp=2,
        /// <summary>
        /// 非计价医护嘱
        /// </summary>
        AdviceNurse =12
    }
}
