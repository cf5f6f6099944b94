/*
 * Four members named LsIsDeliberately1 to LsIsDeliberately4, each valued at its own trailing
 * digit.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 是否故意的
    /// </summary>
    public enum EnumLsIsDeliberately
    {
        LsIsDeliberately1=1,
        LsIsDeliberately2=2,
        LsIsDeliberately3=3,
        LsIsDeliberately4=4

    }
}
