/*
 * Uses the 1 untested, 2 negative, 3 positive scale shared with the TPPA enums.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 梅毒检验中的阴性or阳性
    /// </summary>
    public enum EnumLsTesting
    {
        没检测 = 1,
        阴性 = 2,
        阳性 = 3
    }
}
