/*
 * Same names and values as EnumAdviceTodayForSearch, so the default zero means All here too.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 医嘱类型
    /// </summary>
    public enum EnumAdviceTypeForSearch
    {
        All = 0,
        Long=1,
        Temp=2

    }
}
