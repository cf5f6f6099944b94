/*
 * Four patient groups coded 1 to 4, with 其他 at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsInfectType
    {
        外科手术=1,
        ICU病人=2,
        高危新生儿=3,
        其他=4
    }
}
