/*
 * Codes 1 to 9, then a jump to 13 and 14; 10 to 12 are not members.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsmarktype
    {
        长期医嘱 =1,
        临时医嘱=2,
        护嘱=3,
        辅助科室=4,
        附加收费=5,
        每日收费=6,
        中药处方=7,
        补录入=8,
        配血=9,
        手术用血=13,
        医嘱用血=14

    }
}
