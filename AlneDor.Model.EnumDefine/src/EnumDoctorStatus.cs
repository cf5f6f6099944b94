/*
 * Two staff states: Incumbency is 1 and Demission is 2; zero is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumDoctorStatus
    {
        Incumbency= 1,
        Demission=2
    }
}
