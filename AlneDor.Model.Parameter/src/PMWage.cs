using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 工资参数
    /// </summary>
    [Serializable]
    public class PMWage
    {
        public int LocationId { get; set; }

        public int UserId { get; set; }

        public int AddYear { get; set; }

        public string AddMonth { get; set; }

        public int QueryBeginYear { get; set; }

        public string QueryBeginMonth { get; set; }

        public int QueryEndYear { get; set; }

        public string QueryEndMonth { get; set; }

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
