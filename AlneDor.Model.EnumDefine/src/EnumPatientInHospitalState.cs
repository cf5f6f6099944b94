/*
 * Five states 1 to 5 in the same order as EnumInStatus, but LeaveHospital is 4 here and 3 there.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumPatientInHospitalState
    {
        WaitInHospital=1,
        InHospital=2,
        OutHospital=3,
        LeaveHospital=4,
        WaitOutHospital=5
    }
}
