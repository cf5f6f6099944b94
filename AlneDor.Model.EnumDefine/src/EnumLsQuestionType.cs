/*
 * Numbered from 0, so 程序BUG is also the enum's default value.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 问题类型
    /// </summary>
    public enum EnumLsQuestionType
    {
        程序BUG=0,
        数据问题=1,
        疑难解答=2,
        新需求开发=3,
        其他=4
    }
}
