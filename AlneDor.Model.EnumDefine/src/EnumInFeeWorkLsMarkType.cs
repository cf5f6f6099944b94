/*
 * Values run implicitly from LongAdvice at 1 to ChinMedicine at 11, so inserting a member shifts
 * every later code; the first five match EnumInExecuteLsMarkType.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInFeeWorkLsMarkType
    {
        LongAdvice=1,
        TemporaryAdvice,
        Other,
        Bed,
        LeaveHospitalWithMedicine,
        AssistantSection,
        EveryDayCarryOut,
        OPS,
        Anaesthesiat,
        Test,
        ChinMedicine
    }
}
