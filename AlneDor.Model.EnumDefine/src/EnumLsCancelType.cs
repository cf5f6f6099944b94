/*
 * Three related field enums; the first numbers nine members implicitly from 1 to 9, the second
 * restates the case classes with explicit values, and the third codes chronicity from 1 to 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// RH传染病报卡中的字段
    /// </summary>
    public enum EnumLsCancelType
    {
        疑似病例=1,
        临床诊断病例,
        实验室确诊病例,
        病原携带者,
        急性乙型肝炎,
        急性血吸虫病,
        慢性乙型肝炎,
        慢性血吸虫病,
        阳性检测结果

    }
    /// <summary>
    /// RH传染病报卡中的字段
    /// </summary>
    public enum EnumLsCancelType1
    {
        疑似病例=1,
        临床诊断病例 = 2,
        实验室确诊病例 = 3,
        病原携带者 = 4,
        /// <summary>
        /// 阳性检测结果 is 5 here but 9 in EnumLsCancelType, while codes 1 to 4 agree across both enums.
        /// </summary>
        阳性检测结果=5,
        
    }

    /// <summary>
    /// RH传染病报卡中的字段
    /// </summary>
    public enum EnumLsCancelType2
    {
        慢性=1,
        急性=2,
        未分型=3,        
    }
}
