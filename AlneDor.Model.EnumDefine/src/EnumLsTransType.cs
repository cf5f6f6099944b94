/*
 * Eight reaction codes numbered 1 to 8, 肺部并发症 closing the list at 8.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 输血反应类型
    /// </summary>
    public enum EnumLsTransType
    {
        发热=1,
        过敏=2,
        荨麻疹=3,
        溶血反应=4,
        非溶血性发热=5,
        心功能衰竭=6,
        循环负荷过重=7,
        肺部并发症=8
    }
}
