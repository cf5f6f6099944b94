/*
 * Five product codes 1 to 5, with 其他产品 last at 5.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 造成伤害的引擎制造类型
    /// </summary>
    public enum EnumLsHurtProduct
    {
        道路交通工具 =1,
        儿童玩具及用品=2,
        家用电器产品=3,
        农用机械产品=4,
        其他产品=5
    }
}
