/*
 * Three codes where 无 is 1, 轻度 2 and 重度 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 发衣严重性
    /// </summary>
    public enum EnumLsSuff
    {
        无=1,
        轻度=2,
        重度=3
    }
}
