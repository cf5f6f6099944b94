/*
 * Two blood-source codes: 血站送血 is 1 and 自身贮血 is 2.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsSource
    {
        血站送血=1,
        自身贮血=2
    }
}
