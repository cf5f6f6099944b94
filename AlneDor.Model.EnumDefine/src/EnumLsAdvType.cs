/*
 * Long and temporary advice as 1 and 2, as in EnumInDoctorAdviceType.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 医嘱类型
    /// </summary>
    public enum EnumLsAdvType
    {
        长期医嘱 = 1,
        临时医嘱 = 2
    }

}
