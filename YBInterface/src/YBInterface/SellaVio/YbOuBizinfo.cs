/*
 * Holds Serial_no, Fee_batch and Insur_no as plain strings plus an integer ID in a [Serializable]
 * BaseModel subclass, so runtime formatters such as BinaryFormatter write its protected fields by
 * name and renaming a field changes that output.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AlneDor.Model;

namespace YBInterface.SellaVio
{
    ///<summary>
    ///表YB_OU_BIZINFO的数据实体
    ///</summary>
    [Serializable]
	public class YbOuBizinfo : BaseModel
    {
		#region Method

        #region IModel 成员

        /// <summary>
        /// The body is empty, so a reader passed here sets nothing and every property is filled by
        /// assignment from the caller.
        /// </summary>
        public override void Fill(IDataReader dr)
        {
           
        }

        #endregion

        #endregion

        #region Proprety
        protected string  _serial_no;
        public string  Serial_no
        {
            get { return _serial_no; }
            set { _serial_no = value; }
        }
        protected string  _fee_batch;
        public string  Fee_batch
        {
            get { return _fee_batch; }
            set { _fee_batch = value; }
        }
        protected string  _insur_no;
        public string  Insur_no
        {
            get { return _insur_no; }
            set { _insur_no = value; }
        }
        protected int _iD;
        public override int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }
        #endregion
    }
}
