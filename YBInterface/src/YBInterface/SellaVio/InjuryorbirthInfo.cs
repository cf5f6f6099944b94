/*
 * Holds injury and maternity details as private string fields, each exposed through a plain
 * get/set property with no checks or conversion. Fill takes an IDataReader but its body is empty,
 * so nothing is loaded that way and every field of a new instance stays null until a setter
 * assigns it.
 */
using System.Data;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    /// <summary>
    /// 工伤生育信息
    /// </summary>
    public class InjuryorbirthInfo : BaseModel
    {
        ///<summary>
        ///住院录入日期
        ///</summary>
        private string prseno;

        /// <summary>
        /// 工伤证号
        /// </summary>
        private string serial_bo_no;

        /// <summary>
        /// 工伤级别
        /// </summary>
        private string injury_degree_name;

        /// <summary>
        /// 工伤确证日期
        /// </summary>
        private string identy_date;

        /// <summary>
        /// 工伤类别
        /// </summary>
        private string injury_type_name;

        /// <summary>
        /// The only field without a description; it is read and written through Serial_pers.
        /// </summary>
        private string serial_pers;
        public void Fill(IDataReader datareader)
        {
            
        }

        /// <summary>
        ///住院录入日期
        /// </summary>
        public string Prseno
        {
            get { return prseno; }
            set { prseno = value; }
        }

        /// <summary>
        ///工伤证号
        /// </summary>
        public string Serial_bo_no
        {
            get { return serial_bo_no; }
            set { serial_bo_no = value; }
        }

        /// <summary>
        ///工伤级别
        /// </summary>
        public string Injury_degree_name
        {
            get { return injury_degree_name; }
            set { injury_degree_name = value; }
        }

        /// <summary>
        ///工伤确证日期
        /// </summary>
        public string Identy_date
        {
            get { return identy_date; }
            set { identy_date = value; }
        }

        /// <summary>
        ///工伤类别
        /// </summary>
        public string Injury_type_name
        {
            get { return injury_type_name; }
            set { injury_type_name = value; }
        }

        public string Serial_pers
        {
            get { return serial_pers; }
            set { serial_pers = value; }
        }
    }
}
