/*
 * Holds three double values behind get/set properties. Its ID override always returns 0 and drops
 * assignments, and Fill reads nothing, so the values come only from the setters and read 0.0 until
 * set.
 */
using System.Data;

using AlneDor.Model;

namespace YBInterface.SellaVio
{
    public class YbBCNowInfo : BaseModel
    {
        private double segment_bc;

        public double Segment_bc
        {
            get { return segment_bc; }
            set { segment_bc = value; }
        }

        private double bl;

        public double Bl
        {
            get { return bl; }
            set { bl = value; }
        }

        private double bc_pay;

        public double BC_pay
        {
            get { return bc_pay; }
            set { bc_pay = value; }
        }


        public override int ID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public override void Fill(IDataReader datareader)
        {
        }
    }
}
