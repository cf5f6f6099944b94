/*
 * Six cost categories coded 1 to 6, with 其他成 last at 6.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsType
    {
        净药品成本=1,
        折旧成本=2,
        人力成本=3,
        材料成本=4,
        离退休人员成本=5,
        其他成=6
    }
}
