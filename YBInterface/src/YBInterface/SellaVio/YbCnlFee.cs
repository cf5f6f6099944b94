/*
 * Holds the serial number, hospital id and fee batch for the refund call named in the class
 * summary. Unlike the other BaseModel subclasses here, its ID is actually stored. Fill has an
 * empty body, so values come only through the properties or the public fields.
 */
using System.Data;
using AlneDor.Model;
namespace YBInterface.SellaVio 
{
    /// <summary>
    /// Model:住院退费人医保接口用(YB_CNL_FEE)
    /// </summary>
    public class YbCnlFee : BaseModel
    {
               
		#region -------------Constructors-------
        public YbCnlFee()
        {
        }

		#endregion
		#region ----Model Fields ----

        #endregion

		#region ---- Model Properties ----
        /// <summary>
        /// These fields are public, so code can write them directly without going through the
        /// properties.
        /// </summary>
        public string _serial_no;
        public string _hospital_id;
        /// <summary>
        /// Backs Fee_batch; writing either this field or Fee_batch changes the same value.
        /// </summary>
        public string _ferial_no;
        protected int _iD;
        /// <summary>
        /// SERIAL_NO
        /// </summary>
        public string Serial_no
        {
            set { _serial_no = value; }
            get { return _serial_no; }
        }
        /// <summary>
        /// HOSPITAL_ID
        /// </summary>
        public string Hospital_id
        {
            set { _hospital_id = value; }
            get { return _hospital_id; }
        }
        /// <summary>
        /// FEE_BATCH
        /// </summary>
        public string Fee_batch
        {
            set { _ferial_no = value; }
            get { return _ferial_no; }
        }

        /// <summary>
        /// ID
        /// </summary>
        public override int ID
        {
            set { _iD = value; }
            get { return _iD; }
        }

		#region IBaseModel 成员

        public override void Fill(IDataReader dr)
        {

        }
        #endregion
        #endregion Model
    }
}
