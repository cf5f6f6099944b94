/*
 * Two mark-type enums: the first has gaps, 1 to 3 and then AdviceNurse 12 and TallySystem 13,
 * while EnumMarkTypeTakOut runs 1 to 4 and shares 1 and 2 with it.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 执行医嘱标记类型
    /// </summary>
    public enum EnumMarkType
    {
        LongAdvice=1,
        TemporaryAdvice=2,
        Other=3,
        /// <summary>
        /// 12 also marks AdviceNurse in EnumAdviceTypeTallySystem and EnumInInvoiceDtlLsMarkType.
        /// </summary>
        AdviceNurse=12,
        TallySystem=13
    }


    /// <summary>
    /// 取药服药医嘱标记类型
    /// </summary>
    public enum EnumMarkTypeTakOut
    {
        LongAdvice = 1,
        TemporaryAdvice = 2,
        LongAdviceFristDay = 3,
        TakeOutDrug = 4
    }
}
