/*
 * Carries the parameters of one selection request as a plain mutable object: identifiers, a
 * full-or-incremental flag, a condition marker, a paging size with row bounds, a
 * transaction-number range and a cutoff time. Each property reads and writes its backing field
 * directly with no checks, so whoever fills it decides which combinations are valid.
 */
using System;

namespace YBInterface.SellaVio
{
    public class YbBsItemMarrySelect
    {
        /// <summary>
        /// 医院ID
        /// </summary>
        private string center_id;
        /// <summary>
        /// Stays null until set, since no default is supplied.
        /// </summary>
        public string Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }

        /// <summary>
        /// 查询标志 0全部数据1增量数据
        /// </summary>
        private string type;
        /// <summary>
        /// Held as a string, so values other than the documented flags are stored as given.
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 对方无查询条件的，传入0；有查询条件的，需要生成索引
        /// </summary>
        private string condition;
        public string Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        /// <summary>
        /// 一次抽取的数据笔数，用于分页
        /// </summary>
        private string once_find;
        /// <summary>
        /// Kept as a string while the row bounds are ints, so nothing ties the page size to
        /// Last_row minus First_row.
        /// </summary>
        public string Once_find
        {
            get { return once_find; }
            set { once_find = value; }
        }

        /// <summary>
        /// 起始行数
        /// </summary>
        private int first_row;
        /// <summary>
        /// Defaults to 0 when never assigned, as do the other int properties.
        /// </summary>
        public int First_row
        {
            get { return first_row; }
            set { first_row = value; }
        }

        /// <summary>
        /// 截止行数
        /// </summary>
        private int last_row;
        public int Last_row
        {
            get { return last_row; }
            set { last_row = value; }
        }

        /// <summary>
        /// 开始事务处理号
        /// </summary>
        private int first_version_id;
        public int First_version_id
        {
            get { return first_version_id; }
            set { first_version_id = value; }
        }

        /// <summary>
        /// 截止事务处理号
        /// </summary>
        private int last_version_id;
        public int Last_version_id
        {
            get { return last_version_id; }
            set { last_version_id = value; }
        }

        /// <summary>
        /// 当日最晚操作时间
        /// </summary>
        private DateTime last_date;
        /// <summary>
        /// Defaults to DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime Last_date
        {
            get { return last_date; }
            set { last_date = value; }
        }

        /// <summary>
        /// 本院医疗ID
        /// </summary>
        private string hospital_id;
        public string Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }

    }
}
