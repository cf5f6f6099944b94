/*
 * The reverse of EnumLsMenalgia: 重 is 1 and 无 is 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 疼痛程度
    /// </summary>
    public enum EnumLsPain
    {
        重=1,
        中=2,
        轻=3,
        无=4
    }
}
