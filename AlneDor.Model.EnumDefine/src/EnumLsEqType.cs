/*
 * Six equipment categories coded 1 to 6, with 医疗设备 first at 1.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public enum EnumLsEqType
    {
        医疗设备=1,
        专用设备=2,
        通用设备=3,
        电子产品及通讯设备=4,
        电器设备=5,
        器仪表计量标准=6
    }
}
