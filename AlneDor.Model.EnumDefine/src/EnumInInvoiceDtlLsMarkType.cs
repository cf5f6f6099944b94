/*
 * Implicit values 1 to 14; the first eleven match EnumInFeeWorkLsMarkType, and AdviceNurse lands
 * on 12 like EnumMarkType.AdviceNurse.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInInvoiceDtlLsMarkType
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
        ChinMedicine,
        AdviceNurse,
        OpsBank,
        AdviceBank
    }
}
