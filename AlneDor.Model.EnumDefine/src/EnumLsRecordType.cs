/*
 * Seven record codes 1 to 7, BaseRecord first; Noninfection 6 and Infection 7 close the list.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 档案类型
    /// 根据逻辑，出生医学证明需要单独作为一个档案记录处理
    /// </summary>
    public enum EnumLsRecordType
    {
        BaseRecord=1,
        Children=2,
        Women=3,
        handicapped=4,
        Elder=5,
        Noninfection=6,
        Infection=7
    }
}
