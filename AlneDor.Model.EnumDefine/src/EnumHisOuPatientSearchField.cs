/*
 * Indexed from zero like EnumHisInPatientSearchField, MzRegNo being the default and PatientName 2.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 门诊检索字段
    /// </summary>
    public enum EnumHisOuPatientSearchField
    {
        MzRegNo=0,
        CardNo=1,
        PatientName=2
    }
}
