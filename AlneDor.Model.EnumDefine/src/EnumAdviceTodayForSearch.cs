/*
 * Same three names and values as EnumAdviceTypeForSearch; zero, the enum default, is All.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 医嘱类型
    /// </summary>
    public enum EnumAdviceTodayForSearch
    {
        All = 0,
        Long=1,
        Temp=2

    }
}
