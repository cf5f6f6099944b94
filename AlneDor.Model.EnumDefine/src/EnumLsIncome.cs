/*
 * Income bands take 1 to 5 in rising order; 不详 is 6 and 拒绝回答 7.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 病人家庭收入水平
    /// </summary>
    public enum EnumLsIncome
    {
        小于五百元=1,
        五百元以上 =2,
        一千五百元以上=3,
        三千元以上=4,
        五千元以上=5,
        不详=6,
        拒绝回答=7
    }
}
