/*
 * Three codes 1 to 3; zero, the default, matches none of them.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 组类型
   /// </summary>
    public enum EnumLsGroup
    {
        Group=1,
        Profile=2,
        Test=3
    }
}
