/*
 * All is 3, listed after OutPatient and InPatient rather than at zero.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 检查项目对应的辅助项目使用场合
    /// </summary>
    public enum EnumJCGroupAttachUseArea
    {
        OutPatient =1,
        InPatient=2,
        All=3
    }
}
