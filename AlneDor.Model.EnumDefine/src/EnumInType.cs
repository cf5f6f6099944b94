/*
 * Five codes 1 to 5; ThisHospital comes after Other, at 5.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInType
    {
        OutPatient=1,
        EmergencyCall=2,
        ChangeHospital=3,
        Other=4,
        ThisHospital=5
    }
}
