/*
 * Field choices indexed from zero, so InPatNo is the default; PatientName is 2, as in
 * EnumHisOuPatientSearchField.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 住院检索字段
    /// </summary>
    public enum EnumHisInPatientSearchField
    {
        InPatNo=0,
        BedName=1,
        PatientName=2
    }
}
