/*
 * Six codes 1 to 6; 4 to 6 name pests rather than grades.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 家庭卫生
    /// </summary>
    public enum EnumLsSaniFamily
    {
        整洁=1,
        一般=2,
        较差=3,
        有鼠害=4,
        蟑螂=5,
        苍蝇=6
    }
}
