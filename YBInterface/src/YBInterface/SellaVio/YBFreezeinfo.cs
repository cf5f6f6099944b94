/*
 * Holds one freeze record as five string fields, each behind a property that stores and returns it
 * unchanged, on top of BaseModel. The ID override drops writes and always reads 0. Fill reads
 * nothing from the reader, so every value must be assigned through the setters. A string that is
 * never assigned reads null.
 */
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    public class YbFreezeinfo : BaseModel
    {
        /// <summary>
        /// These fields are protected, so a derived class can change them without going through the
        /// properties.
        /// </summary>
        protected string _fund_id;
        protected string _fund_name;
        protected string _indi_freeze_status;
        protected string _calc_prd;
        protected string _freeze_reason;
        #region 属性
        /// <summary>
        /// Id
        /// </summary>
        public override int ID
        {
            get { return 0; }
            set { }
        }

        #region IBaseModel 成员

        public override void Fill(System.Data.IDataReader datareader)
        {

        }
        #endregion

        /// <summary>
        /// 基金id
        /// </summary>
        public string Fund_id
        {
            set { _fund_id = value; }
            get { return _fund_id; }
        }

        /// <summary>
        /// 基金名称
        /// </summary>
        public string Fund_name
        {
            set { _fund_name = value; }
            get { return _fund_name; }
        }

        /// <summary>
        /// 冻结状态
        /// </summary>
        public string Indi_freeze_status
        {
            set { _indi_freeze_status = value; }
            get { return _indi_freeze_status; }
        }

        /// <summary>
        /// 解冻日期
        /// </summary>
        public string Calc_prd
        {
            // Calc_prd is kept as a plain string, so no date parsing or format check happens when
            // it is set or read.
            set { _calc_prd = value; }
            get { return _calc_prd; }
        }

        /// <summary>
        /// 冻结原因
        /// </summary>
        public string Freeze_reason
        {
            set { _freeze_reason = value; }
            get { return _freeze_reason; }
        }
        #endregion
    }
}
