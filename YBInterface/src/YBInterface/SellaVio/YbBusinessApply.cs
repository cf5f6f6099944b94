/*
 * Holds a business application as twelve private fields, each read and written through a matching
 * property with no checks. It is a plain class, not a BaseModel, so it has no ID or Fill and is
 * populated only by assigning its properties. Code and name pairs such as Biz_type with Biz_name,
 * or Treatment_type with Treatment_name, are stored separately and are never kept in step.
 */
using System;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 业务申请实体
    /// </summary>
    public class YbBusinessApply
    {
        #region 实体
        /// <summary>
        /// 业务流水号(医院唯一-主键)
        /// </summary>
        private string serial_apply;
        /// <summary>
        /// 业务类型(个人，单位)
        /// </summary>
        private string biz_type;
        /// <summary>
        /// 业务类型名称
        /// </summary>
        private string biz_name;
        /// <summary>
        /// 申请内容(试，医保)
        /// </summary>
        private string apply_content;
        /// <summary>
        /// 申请内容名称
        /// </summary>
        private string apply_content_name;
        /// <summary>
        /// 医疗类别
        /// </summary>
        private string treatment_type;
        /// <summary>
        /// 医疗类别名称
        /// </summary>
        private string treatment_name;
        /// <summary>
        /// 有效开始时间
        /// </summary>
        private DateTime admit_effect;
        /// <summary>
        /// 入院时间
        /// </summary>
        private DateTime admit_date;
        /// <summary>
        /// ICD-10
        /// </summary>
        private string icd;
        /// <summary>
        /// 诊断疾病中文字典
        /// </summary>
        private string disease;
        /// <summary>
        /// 伤残生育序列号( 灰字段暂不开启)
        /// </summary>
        private string injury_borth_sn;
        #endregion


        #region 属性
        public string Serial_apply
        {
            // Nothing here enforces that the serial is unique or non-null; unset, it reads null.
            get { return serial_apply; }
            set { serial_apply = value; }
        }

        public string Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }

        public string Biz_name
        {
            get { return biz_name; }
            set { biz_name = value; }
        }

        public string Apply_content
        {
            get { return apply_content; }
            set { apply_content = value; }
        }

        public string Apply_content_name
        {
            get { return apply_content_name; }
            set { apply_content_name = value; }
        }

        public string Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }

        public string Treatment_name
        {
            get { return treatment_name; }
            set { treatment_name = value; }
        }

        public DateTime Admit_effect
        {
            // Admit_effect and Admit_date default to DateTime.MinValue and are not checked against
            // each other.
            get { return admit_effect; }
            set { admit_effect = value; }
        }

        public DateTime Admit_date
        {
            get { return admit_date; }
            set { admit_date = value; }
        }

        public string Icd
        {
            // Icd and Disease are independent strings; setting one does not fill the other.
            get { return icd; }
            set { icd = value; }
        }

        public string Disease
        {
            get { return disease; }
            set { disease = value; }
        }

        public string Injury_borth_sn
        {
            // A plain string that stays null unless assigned.
            get { return injury_borth_sn; }
            set { injury_borth_sn = value; }
        }
        #endregion
    }
}
