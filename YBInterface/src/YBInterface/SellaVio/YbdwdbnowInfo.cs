/*
 * Holds segment_db, four numbered groups of Segment, Bl and Db_pay values, and Total_pay, all as
 * doubles behind properties that store them unchanged. The class computes nothing: Total_pay is
 * not derived from the Db_pay values, and no ordering between segments is checked, so callers
 * supply every number. As a BaseModel subclass its ID always reads 0 and ignores writes, and Fill
 * reads no column.
 */
using System.Data;
using AlneDor.Model;
namespace YBInterface.SellaVio
{
    public class YbdwdbnowInfo : BaseModel
    {
        #region 属性
        /// <summary>
        /// Id
        /// </summary>
        public override int ID
        {
            // The same constant for every instance.
            get { return 0; }
            set { }
        }


        #region IDbModel 成员

        /// <summary>
        /// Leaves every property at its current value; the reader is not read.
        /// </summary>
        public override void Fill(IDataReader datareader)
        {

        }
        #endregion

		
        /// <summary>
        /// segment_db
        /// </summary>
        private double segment_db;
        public double Segment_db
        {
            set { segment_db = value; }
            get { return segment_db; }
        }
		
        /// <summary>
        /// segment_1
        /// </summary>
        private double segment_1;
        public double Segment_1
        {
            set { segment_1 = value; }
            get { return segment_1; }
        }
        /// <summary>
        /// bl_1
        /// </summary>
        private double bl_1;
        public double Bl_1
        {
            set { bl_1 = value; }
            get { return bl_1; }
        }
		
        /// <summary>
        /// db_pay_1
        /// </summary>
        private double db_pay_1;
        public double Db_pay_1
        {
            // Db_pay_1 is kept apart from Segment_1 and Bl_1: setting Segment_1 to 1000 and Bl_1
            // to 0.5 leaves Db_pay_1 at 0.0 until it is assigned.
            set { db_pay_1 = value; }
            get { return db_pay_1; }
        }
		
        /// <summary>
        /// segment_2
        /// </summary>
        private double segment_2;
        public double Segment_2
        {
            // Nothing checks that Segment_2 is above Segment_1, or that the four segments ascend
            // at all.
            set { segment_2 = value; }
            get { return segment_2; }
        }
		
        /// <summary>
        /// bl_2
        /// </summary>
        private double bl_2;
        public double Bl_2
        {
            set { bl_2 = value; }
            get { return bl_2; }
        }
		
        /// <summary>
        /// db_pay_2
        /// </summary>
        private double db_pay_2;
        public double Db_pay_2
        {
            set { db_pay_2 = value; }
            get { return db_pay_2; }
        }
		
        /// <summary>
        /// segment_3
        /// </summary>
        private double segment_3;
        public double Segment_3
        {
            set { segment_3 = value; }
            get { return segment_3; }
        }
		
        /// <summary>
        /// bl_3
        /// </summary>
        private double bl_3;
        public double Bl_3
        {
            set { bl_3 = value; }
            get { return bl_3; }
        }
		
        /// <summary>
        /// db_pay_3
        /// </summary>
        private double db_pay_3;
        public double Db_pay_3
        {
            set { db_pay_3 = value; }
            get { return db_pay_3; }
        }
		
        /// <summary>
        /// segment_4
        /// </summary>
        private double segment_4;
        public double Segment_4
        {
            set { segment_4 = value; }
            get { return segment_4; }
        }
		
        /// <summary>
        /// bl_4
        /// </summary>
        private double bl_4;
        public double Bl_4
        {
            set { bl_4 = value; }
            get { return bl_4; }
        }
		
        /// <summary>
        /// db_pay_4
        /// </summary>
        private double db_pay_4;
        public double Db_pay_4
        {
            set { db_pay_4 = value; }
            get { return db_pay_4; }
        }
		
        /// <summary>
        /// total_pay
        /// </summary>
        private double total_pay;
        public double Total_pay
        {
            // Total_pay is independent: with Db_pay_1 through Db_pay_4 at 100, 200, 0 and 0 it
            // still reads 0.0 unless set.
            set { total_pay = value; }
            get { return total_pay; }
        }
		#endregion
    }
}
