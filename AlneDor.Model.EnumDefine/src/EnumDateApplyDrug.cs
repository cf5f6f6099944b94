/*
 * Four day choices from 0 to 3, Today being zero; EnumDateForSearch orders similar names
 * differently.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumDateApplyDrug
    {
        Today=0,
        Tomorrow=1,
        TodayAndTomorrow=2,
        Yesterday=3
    }
}
