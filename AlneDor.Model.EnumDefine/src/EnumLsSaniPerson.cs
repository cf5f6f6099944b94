/*
 * Matches EnumLsSaniHabit member for member, 1 through 4.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsSaniPerson
    {
        优=1,
        良=2,
        一般=3,
        差 = 4,
    }
}
