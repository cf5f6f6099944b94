/*
 * Four codes; 优 is 1, 差 3, and 无往来 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 邻里关系
    /// </summary>
    public enum EnumLsNeighbourhood
    {
        优=1,
        一般=2,
        差=3,
        无往来=4
    }
}
