using System;

namespace AlneDor.Config
{
    public class CommonMethod
    {
        /// <summary>
        /// 获取新生儿月龄
        /// </summary>
        /// <param name="dt">生日</param>
        /// <returns></returns>
        public static int GetAgeMonth(DateTime dt)
        {
            DateTime now = DateTime.Now;
            if (!IsBaby(dt))
                return 0;
            else
                return (now.Year - dt.Year) * 12 + now.Month - dt.Month;
        }

        /// <summary>
        /// 获取新生儿天数
        /// </summary>
        /// <param name="dt">生日</param>
        /// <returns></returns>
        public static int GetAgeDay(DateTime dt)
        {
            int month = GetAgeMonth(dt);
            // Zero covers both a non-newborn and a birth in the current month.
            if (month == 0)
                return 0;
            else
            {

                //偶数月
                if (month % 2 == 0)
                {
                    if (month == 28)
                    {
                        //余几天
                        return 28 - dt.Day;
                    }
                    else
                    {
                        // For example, a month count of 2 and a birth on the 10th gives 30 - 10 =
                        // 20.
                        return 30 - dt.Day;
                    }
                }
                else
                    return 31 - dt.Day;
            }
        }

        /// <summary>
        /// 是否是新生儿
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool IsBaby(DateTime dt)
        {
            DateTime time = DateTime.Now;
            // True for a birth date in the current year, or in the previous year in a later month
            // than the current one (under 12 months by month count); a later year gives false.
            if (time.Year - dt.Year == 0 || time.Year - dt.Year == 1 && dt.Month - time.Month > 0)
                return true;
            else
                return false;
        }
    }
}
