/*
 * Four effect codes from 无影响 at 1 to 间接死亡 at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 死亡疾病影响
    /// </summary>
    public enum EnumLsInfluence
    {
        无影响=1,
        加重病情=2,
        直接死亡=3,
        间接死亡=4

    }
}
