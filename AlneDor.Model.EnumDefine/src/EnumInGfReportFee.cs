/*
 * Explicit codes with gaps, grouped 4 to 13, 20 to 22 and 24 to 26, plus 29; no member takes 0 to
 * 3, 14 to 19, 23, 27 or 28.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInGfReportFee
    {

      ChinsesMedicine=4,
      ChinesePatentMedicine=5,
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
      specialWesternMedicine=26,
      /// <summary>
      /// SecondLevelNurse at 29 has no counterpart in EnumOuGFReportFee.
      /// </summary>
      SecondLevelNurse=29

    }
}
