/*
 * Eleven body-site codes from 1 to 11; 其他 is 10 and 不清楚 closes at 11.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 人体伤害的部位
    /// </summary>
    public enum EnumLsHurtPosition
    {
        头部=1,
        上肢=2,
        下肢=3,
        躯干=4,
        多部位=5,
        全身广泛受伤=6,
        呼吸系统=7,
        消化系统=8,
        神经系统=9,
        其他=10,
        不清楚=11
    }
}
