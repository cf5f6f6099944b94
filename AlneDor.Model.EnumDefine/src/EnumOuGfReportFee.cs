/*
 * Codes mirror EnumInGfReportFee at 4 to 13, 20 to 22 and 24 to 26, but there is no 29; values in
 * the gaps, such as 14 or 23, are not members.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 门诊按比例结算时的费用类型
    /// </summary>
    public enum EnumOuGFReportFee
    {
        ChinsesMedicine = 4,
        chinesePatentMedicine=5,
        westernMedicine=6,

        DiagnoseFee=7,

        CheckUp=8,
        Cure=9,
        GradeApparatus=10,
        OPS=11,
        Blood=12,
        Bed=13,
        ChinMedicine30=20,
        ChinsesPatentMedicine30=21,
        WesternMedicine30=22,
        SpecialChinMedicine=24,
        specialPatentMedicine=25,
        specialWesternMedicine = 26
    }
}
