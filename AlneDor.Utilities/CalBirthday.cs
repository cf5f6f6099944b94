using System;

namespace AlneDor.Utilities
{
    /// <summary>
    /// 由出生日期计算到指定日期的年龄（周岁、月、天），或由年龄反推出生日期
    /// </summary>
    public class CalBirthday
    {
        public CalBirthday(DateTime birthDate, DateTime now)
        {
            DateTime birth = birthDate.Date, today = now.Date;
            int months = (today.Year - birth.Year) * 12 + today.Month - birth.Month;
            if (months > 0 && today.AddMonths(-months) < birth)
                months--;
            if (months < 0)
                months = 0;
            Age = months / 12;
            Months = months % 12;
            Days = birth > today ? 0 : (today.AddMonths(-months) - birth).Days;
        }

        /// <summary>
        /// 周岁
        /// </summary>
        public int Age { get; private set; }

        /// <summary>
        /// 不足一岁的月数
        /// </summary>
        public int Months { get; private set; }

        /// <summary>
        /// 不足一月的天数
        /// </summary>
        public int Days { get; private set; }

        /// <summary>
        /// 一岁以上为“N岁”，不足一岁为“N月N天”
        /// </summary>
        public string AgeString
        {
            get
            {
                if (Age > 0)
                    return Age + "岁";
                return Months > 0 ? Months + "月" + Days + "天" : Days + "天";
            }
        }

        /// <summary>
        /// 由年龄（岁、月、天）反推出生日期：同拆分时一样由当天往回数整月，再去天数
        /// </summary>
        public static DateTime CalculateBirthday(string age, string months, string days, DateTime now)
        {
            int y, m, d;
            int.TryParse(age, out y);
            int.TryParse(months, out m);
            int.TryParse(days, out d);
            return now.Date.AddMonths(-(y * 12 + m)).AddDays(-d);
        }
    }
}
