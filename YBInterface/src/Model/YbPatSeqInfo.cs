/*
 * Holds one 医保病人流水信息 record: a registration number, a hospital id, an insurance sequence string
 * and eight spare text fields. An instance can start empty, be loaded from the current row of an
 * IDataReader through Fill, or be built from a DataRow. Both loaders convert the same twelve
 * columns the same way. They differ in how they treat missing columns and nulls. The properties
 * are plain get/set wrappers over protected fields, which subclasses can also reach directly.
 */
using System;
using System.Data;
using AlneDor.Model;

namespace Model
{
    /// <summary>
    /// 医保病人流水信息(yb_patseqinfo)。
    /// </summary>
    [Serializable]
    public class YbPatSeqInfo : BaseModel
    {
        /// <summary>
        /// Leaves every string field at string.Empty and both integers at zero.
        /// </summary>
        public YbPatSeqInfo() { }

        /// <summary>
        /// Loads from whatever row the reader is currently positioned on, using the same rules as
        /// Fill.
        /// </summary>
        public YbPatSeqInfo(IDataReader datareader)
        {
            Fill(datareader);
        }
        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="datareader"></param>
        public void Fill(IDataReader datareader)
        {
            // A null reader leaves the object unchanged. Otherwise GetOrdinal throws for a missing
            // column, so the reader must expose all twelve column names. A DBNull column is
            // skipped and keeps the field's previous value.
            if (datareader == null) return;
            // Values go through ToString and int.Parse. A numeric column holding 42 becomes 42,
            // but text that is not a whole number, such as "42.5", throws FormatException.
            if (!datareader.IsDBNull(datareader.GetOrdinal("ID"))) { ID = int.Parse(datareader["ID"].ToString()); }
            if (!datareader.IsDBNull(datareader.GetOrdinal("MzRegId"))) { _mzRegId = int.Parse(datareader["MzRegId"].ToString()); }
            if (!datareader.IsDBNull(datareader.GetOrdinal("HospId"))) { _hospId = int.Parse(datareader["HospId"].ToString()); }
            if (!datareader.IsDBNull(datareader.GetOrdinal("YbSeq"))) _ybSeq = datareader["YbSeq"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F1"))) _f1 = datareader["F1"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F2"))) _f2 = datareader["F2"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F3"))) _f3 = datareader["F3"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F4"))) _f4 = datareader["F4"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F5"))) _f5 = datareader["F5"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F6"))) _f6 = datareader["F6"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F7"))) _f7 = datareader["F7"].ToString();
            if (!datareader.IsDBNull(datareader.GetOrdinal("F8"))) _f8 = datareader["F8"].ToString();
        }
        /// <summary>
        /// Unlike Fill, this skips columns absent from the row's table but does not test for
        /// DBNull.
        /// </summary>
        public YbPatSeqInfo(DataRow dr)
        {
            if (dr != null)
            {
                // DBNull.ToString() yields an empty string. A null ID, MzRegId or HospId therefore
                // makes int.Parse throw, while a null string column becomes string.Empty.
                if (dr.Table.Columns.IndexOf("ID") >= 0) { ID = int.Parse(dr["ID"].ToString()); }
                if (dr.Table.Columns.IndexOf("MzRegId") >= 0) { _mzRegId = int.Parse(dr["MzRegId"].ToString()); }
                if (dr.Table.Columns.IndexOf("HospId") >= 0) { _hospId = int.Parse(dr["HospId"].ToString()); }
                if (dr.Table.Columns.IndexOf("YbSeq") >= 0) _ybSeq = dr["YbSeq"].ToString();
                if (dr.Table.Columns.IndexOf("F1") >= 0) _f1 = dr["F1"].ToString();
                if (dr.Table.Columns.IndexOf("F2") >= 0) _f2 = dr["F2"].ToString();
                if (dr.Table.Columns.IndexOf("F3") >= 0) _f3 = dr["F3"].ToString();
                if (dr.Table.Columns.IndexOf("F4") >= 0) _f4 = dr["F4"].ToString();
                if (dr.Table.Columns.IndexOf("F5") >= 0) _f5 = dr["F5"].ToString();
                if (dr.Table.Columns.IndexOf("F6") >= 0) _f6 = dr["F6"].ToString();
                if (dr.Table.Columns.IndexOf("F7") >= 0) _f7 = dr["F7"].ToString();
                if (dr.Table.Columns.IndexOf("F8") >= 0) _f8 = dr["F8"].ToString();
            }
        }

        #region Model


        private int _iD;
        protected int _mzRegId;
        protected int _hospId;
        /// <summary>
        /// String fields start as string.Empty so that columns skipped by either loader read back
        /// as empty rather than null.
        /// </summary>
        protected string _ybSeq=string.Empty;
        protected string _f1=string.Empty;
        protected string _f2=string.Empty;
        protected string _f3=string.Empty;
        protected string _f4=string.Empty;
        protected string _f5=string.Empty;
        protected string _f6=string.Empty;
        protected string _f7=string.Empty;
        protected string _f8=string.Empty;
        /// <summary>
        /// 挂号序号
        /// </summary>
        public int MzRegId
        {
            set { _mzRegId = value; }
            get { return _mzRegId; }
        }
        /// <summary>
        /// 医院ID
        /// </summary>
        public int HospId
        {
            set { _hospId = value; }
            get { return _hospId; }
        }
        /// <summary>
        /// 医保流水号
        /// </summary>
        public string YbSeq
        {
            set { _ybSeq = value; }
            get { return _ybSeq; }
        }
        /// <summary>
        /// 备用1
        /// </summary>
        public string F1
        {
            set { _f1 = value; }
            get { return _f1; }
        }
        /// <summary>
        /// 备用2
        /// </summary>
        public string F2
        {
            set { _f2 = value; }
            get { return _f2; }
        }
        /// <summary>
        /// 备用3
        /// </summary>
        public string F3
        {
            set { _f3 = value; }
            get { return _f3; }
        }
        /// <summary>
        /// 备用4
        /// </summary>
        public string F4
        {
            set { _f4 = value; }
            get { return _f4; }
        }
        /// <summary>
        /// 备用5
        /// </summary>
        public string F5
        {
            set { _f5 = value; }
            get { return _f5; }
        }
        /// <summary>
        /// 备用6
        /// </summary>
        public string F6
        {
            set { _f6 = value; }
            get { return _f6; }
        }
        /// <summary>
        /// 备用7
        /// </summary>
        public string F7
        {
            set { _f7 = value; }
            get { return _f7; }
        }
        /// <summary>
        /// 备用8
        /// </summary>
        public string F8
        {
            // Like the other setters, this accepts null without checks. A property can therefore
            // return null after assignment even though it starts empty.
            set { _f8 = value; }
            get { return _f8; }
        }
        #endregion Model

    }
}
