/*
 * Holds the header of a prescription upload: hospital, patient, business type, serial, operator,
 * prescription number and doctor. All of these are strings in private fields behind plain
 * properties. It derives from BaseModel, and each property only stores and returns its value, so
 * unset fields stay null.
 */
using System;
using AlneDor.Model;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 上传处方主表:详细描述
    /// <para>version: 1.0</para>
    /// <para>create time: 2016-06-21</para>
    /// </summary>
    
    public class YbUpLoadRecipe:BaseModel
    {
        
        private String hospital_id;
        /// <summary>
        /// 医院ID
        /// </summary>
        public String Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        
        private String indi_id;
        /// <summary>
        /// 患者编码
        /// </summary>
        public String Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        
        /// <summary>
        /// Business type is a string code, and no list of allowed values is checked here.
        /// </summary>
        private String biz_type;
        /// <summary>
        /// 业务类型
        /// </summary>
        public String Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        
        private String serial_no;
        /// <summary>
        /// 流水号
        /// </summary>
        public String Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }
        
        /// <summary>
        /// The post and operator fields hold whatever text the caller assigns.
        /// </summary>
        private String input_staff;
        /// <summary>
        /// 经办岗位
        /// </summary>
        public String Input_staff
        {
            get { return input_staff; }
            set { input_staff = value; }
        }
        
        private String input_man;
        /// <summary>
        /// 操作员
        /// </summary>
        public String Input_man
        {
            get { return input_man; }
            set { input_man = value; }
        }
        
        /// <summary>
        /// Shares its name with the Recipe_no property of YbUpInvoiceDtlInfo, but nothing here
        /// links the two.
        /// </summary>
        private String recipe_no;
        /// <summary>
        /// 处方号
        /// </summary>
        public String Recipe_no
        {
            get { return recipe_no; }
            set { recipe_no = value; }
        }
        
        /// <summary>
        /// Doctor ID and doctor name are set separately and are not checked against each other.
        /// </summary>
        private String doctor_no;
        /// <summary>
        /// 医生ID
        /// </summary>
        public String Doctor_no
        {
            get { return doctor_no; }
            set { doctor_no = value; }
        }
        
        /// <summary>
        /// The provincial center ID is another plain string, and nothing fills it by default.
        /// </summary>
        private String center_id;
        /// <summary>
        /// 省级医保中心ID
        /// </summary>
        public String Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }
        
        private String doctor_name;
        /// <summary>
        /// 医生姓名
        /// </summary>
        public String Doctor_name
        {
            get { return doctor_name; }
            set { doctor_name = value; }
        }
    }
}
