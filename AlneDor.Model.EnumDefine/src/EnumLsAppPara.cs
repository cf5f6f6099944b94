/*
 * Seven basis codes 1 to 7; 不分摊 at 6 sits before 服务量 at 7.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 分摊参考
    /// </summary>
    public enum EnumLsAppPara
    {
        人数 = 1,
        面积 = 2,
        人次 = 3,
        工作量 = 4,
        收支配比 = 5,
        不分摊 = 6,
        服务量 = 7,
    }
}
