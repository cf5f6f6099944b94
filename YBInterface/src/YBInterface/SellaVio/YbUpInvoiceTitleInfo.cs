/*
 * Holds the header of an invoice upload as string properties backed by private fields, with no
 * checks, defaults or conversions, so every unset value stays null. Its center, hospital, serial
 * and personal IDs are the same kinds of values that YbUpLoadRecipe carries, but the two classes
 * share no base type or code.
 */
using System;
namespace YBInterface.SellaVio
{
    /// <summary>
    /// 上传发票抬头:详细描述
    /// <para>version: 1.0</para>
    /// <para>create time: 2016-06-21</para>
    /// </summary>
    
    public class YbUpInvoiceTitleInfo
    {
        
        private String center_id;
        /// <summary>
        /// 省中心ID
        /// </summary>
        public String Center_id
        {
            get { return center_id; }
            set { center_id = value; }
        }
        
        private String hospital_id;
        /// <summary>
        /// 医院ID
        /// </summary>
        public String Hospital_id
        {
            get { return hospital_id; }
            set { hospital_id = value; }
        }
        
        /// <summary>
        /// Kept as text exactly as set, with no format check.
        /// </summary>
        private String serial_no;
        /// <summary>
        /// 医院流水号
        /// </summary>
        public String Serial_no
        {
            get { return serial_no; }
            set { serial_no = value; }
        }
        
        private String indi_id;
        /// <summary>
        /// 个人编码
        /// </summary>
        public String Indi_id
        {
            get { return indi_id; }
            set { indi_id = value; }
        }
        
        private String biz_type;
        /// <summary>
        /// 业务类型
        /// </summary>
        public String Biz_type
        {
            get { return biz_type; }
            set { biz_type = value; }
        }
        
        /// <summary>
        /// Business type and treatment type are independent strings, and no combination of them is
        /// checked.
        /// </summary>
        private String treatment_type;
        /// <summary>
        /// 就医类型
        /// </summary>
        public String Treatment_type
        {
            get { return treatment_type; }
            set { treatment_type = value; }
        }
        
        /// <summary>
        /// Registration post and registration person are separate strings.
        /// </summary>
        private String reg_staff;
        /// <summary>
        /// 登记岗位
        /// </summary>
        public String Reg_staff
        {
            get { return reg_staff; }
            set { reg_staff = value; }
        }
        
        private String reg_man;
        /// <summary>
        /// 登记人员
        /// </summary>
        public String Reg_man
        {
            get { return reg_man; }
            set { reg_man = value; }
        }
        
        /// <summary>
        /// The validity flag is a string, not a bool, so whatever code the caller puts in is kept
        /// as is.
        /// </summary>
        private String save_flag;
        /// <summary>
        /// 有效标志
        /// </summary>
        public String Save_flag
        {
            get { return save_flag; }
            set { save_flag = value; }
        }
        
        /// <summary>
        /// The receipt number and the trade number are separate fields, and nothing here ties one
        /// to the other.
        /// </summary>
        private String bill_no;
        /// <summary>
        /// 收据号
        /// </summary>
        public String Bill_no
        {
            get { return bill_no; }
            set { bill_no = value; }
        }
        
        private String trade_no;
        /// <summary>
        /// 落地交易号
        /// </summary>
        public String Trade_no
        {
            get { return trade_no; }
            set { trade_no = value; }
        }
    }
}
