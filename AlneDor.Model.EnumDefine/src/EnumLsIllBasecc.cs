/*
 * 其它 is 0, so an unset value reads as 其它; the checks take 1 to 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 诊断检查
    /// </summary>
    public enum EnumLsIllBasecc
    {
        影像学检查CT或MRI=1,
        神经系统检查=2,
        腰穿=3,
        脑血管造影=4,
        其它=0

    }
}
