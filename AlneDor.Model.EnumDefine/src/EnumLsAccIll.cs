/*
 * Five codes from Accord at 1 to OtherDiagnose at 5.
 */
namespace AlneDor.Model.EnumDefine
{ /// <summary>
  /// 诊断符合情况
  /// </summary>
    public enum EnumLsAccIll
    {
        Accord =1,
        UnAccord=2,
        Unwrought=3,
        UnDiagnose=4,
        OtherDiagnose=5
    }
}
