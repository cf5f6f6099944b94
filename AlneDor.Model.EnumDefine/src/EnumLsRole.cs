/*
 * Ten role codes 1 to 10; 第一助手 to 第三助手 are 5 to 7, and 麻醉师1 to 麻醉师3 are 8 to 10.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 角色
    /// </summary>
    public enum EnumLsRole
    {
        助手 = 1,
        洗手护士 = 2,
        巡回护士 = 3,
        器械师 = 4,
        第一助手 = 5,
        第二助手 = 6,
        第三助手 = 7,
        麻醉师1 = 8,
        麻醉师2 = 9,
        麻醉师3 = 10
    }
}
