/*
 * One to Three equal 1 to 3, with Other as 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 康复程度
    /// </summary>
    public enum EnumLsRecove
    {
        One=1,
        Two=2,
        Three=3,
        Other=4
    }
}
