using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 考勤参数
    /// </summary>
    [Serializable]
    public class PMAttendance
    {
        public int LocationId { get; set; }

        public int Year { get; set; }

        public string Month { get; set; }

        /// <summary>
        /// 年份列表（近十年）
        /// </summary>
        public List<KeyValuePair<int, int>> GetListYear()
        {
            List<KeyValuePair<int, int>> lst = new List<KeyValuePair<int, int>>();
            for (int year = DateTime.Now.Year; year > DateTime.Now.Year - 10; year--)
                lst.Add(new KeyValuePair<int, int>(year, year));
            return lst;
        }

        /// <summary>
        /// 月份列表，两位数字："01"到"12"
        /// </summary>
        public List<KeyValuePair<string, string>> GetListMonth()
        {
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();
            for (int month = 1; month <= 12; month++)
                lst.Add(new KeyValuePair<string, string>(month.ToString("D2"), month.ToString("D2")));
            return lst;
        }
    }
}
