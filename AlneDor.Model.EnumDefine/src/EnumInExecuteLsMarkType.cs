/*
 * Only LongAdvice is set; the rest count on from it, ending with LeaveHospitalWithMedicine at 5.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 住院执行医嘱标记类型
   /// </summary>
    public enum EnumInExecuteLsMarkType
    {
        LongAdvice=1,
        TemporaryAdvice,
        Other,
        Bed,
        LeaveHospitalWithMedicine
    }
}
