/*
 * Seven bed operations coded 1 to 7; section and bed moves each split into an Out code followed by
 * an In code (4 and 5, 6 and 7).
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumBedOperType
    {
        EnterHospitalAssign=1,
        LeaveHospital=2,
        Death=3,
        SectionChangeOut=4,
        SectionChangeIn=5,
        ChangeBedOut=6,
        ChangeBedIn=7
    }
}
