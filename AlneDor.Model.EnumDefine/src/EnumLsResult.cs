/*
 * Three codes; 敏感 is 1 as in EnumLsMic, while 2 and 3 differ.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsResult
    {
        敏感=1,
        不敏感=2,
        中性=3
    }
}
