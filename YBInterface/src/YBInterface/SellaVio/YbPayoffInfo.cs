/*
 * Holds nineteen double amounts for one payment breakdown as private fields reachable only through
 * pass-through properties, inside a BaseModel subclass. None of the amounts is computed from the
 * others: each is set and read on its own, so any total must be assigned by the caller. ID is
 * fixed at 0 and ignores writes, and Fill has an empty body, so the object carries no row identity
 * and nothing is read from a data reader.
 */
using System.Data.SqlClient;
using AlneDor.Model;
using System.Data;

namespace YBInterface.SellaVio
{
   /// <summary>
   /// Unlike the table entities beside it, this class has no [Serializable] attribute and keeps
   /// every field private.
   /// </summary>
   public class YbPayoffInfo : BaseModel
    {
       /// <summary>
       /// 合计费用总额
       /// </summary>
       private double total_pay;

       /// <summary>
       /// 统筹支付
       /// </summary>
       private double fund_pay;

       /// <summary>
       /// 大病费用
       /// </summary>
       private double db_pay;

       /// <summary>
       /// 个人现金
       /// </summary>
       private double self_pay;

       /// <summary>
       /// 部分项目自付现金
       /// </summary>
       private double part_pay;

       /// <summary>
       /// 部分项目自付现金挂账
       /// </summary>
       private double part_pay_offi;

       /// <summary>
       /// 起付段费用个人现金
       /// </summary>
       private double start_pay;

       /// <summary>
       /// 起付段费用个人现金挂账
       /// </summary>
       private double start_pay_offi;

       /// <summary>
       /// 基本医疗费
       /// </summary>
       private double base_pay;

       /// <summary>
       /// 分段计算费用个人现金
       /// </summary>
       private double self_pay_seg;

       /// <summary>
       /// 分段计算费用转挂账
       /// </summary>
       private double official_pay_seg;

       /// <summary>
       /// 超限价及自选项目费
       /// </summary>
       private double additional_pay;

       /// <summary>
       /// 超限价及自选项目个人现金
       /// </summary>
       private double additional_pay_cash;

       /// <summary>
       /// 超限价及自选项目个人转挂账
       /// </summary>
       private double additional_pay_offi;
       
       /// <summary>
       /// 申报不合理费用
       /// </summary>
       private double declare_pay;
       
       /// <summary>
       /// 超出统筹支付限额金额现金
       /// </summary>
       private double self_pay_exceed;

       /// <summary>
       /// 个人现金支付总额
       /// </summary>
       private double cash_pay;

       /// <summary>
       /// 个人账户支付
       /// </summary>
       private double acct_pay;

       /// <summary>
       /// 个人挂账金额
       /// </summary>
       private double official_pay;

        /// <summary>
        /// The getter returns the constant 0 and the setter discards its value, so assigning ID = 5
        /// and then reading it still yields 0, and every instance reports the same ID.
        /// </summary>
        override public int ID
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Fill is not marked override and its body is empty; a reader passed here is not read, so
        /// every amount stays 0.0 until set through a property.
        /// </summary>
        public void Fill(IDataReader datareader)
        {
        }

        #region 属性

        #region total_pay
        /// <summary>
        /// 合计费用总额
        /// </summary>
        public double Total_pay
        {
            // Setters store the value unchanged: negative amounts, NaN and infinities are all
            // kept, so any range check belongs to the caller.
            set
            {
                total_pay = value;
            }
            get
            {
                // Amounts are binary doubles, so sums can drift; adding 0.1 and 0.2 gives
                // 0.30000000000000004, so results need rounding, for example Math.Round(x, 2),
                // before display or equality checks.
                return total_pay;
            }
        }
        #endregion total_pay

        #region fund_pay
        /// <summary>
        /// 统筹支付
        /// </summary>
        public double Fund_pay
        {
            set
            {
                // Nothing ties Fund_pay to Total_pay; with Total_pay = 100 and Fund_pay = 70,
                // every other amount still reads 0 until assigned, so any consistency check is up
                // to whoever fills the object.
                fund_pay = value;
            }
            get
            {
                return fund_pay;
            }
        }
        #endregion fund_pay

        #region db_pay
        /// <summary>
        /// 大病费用
        /// </summary>
        public double Db_pay
        {
            set
            {
                db_pay = value;
            }
            get
            {
                return db_pay;
            }
        }
        #endregion db_pay

        #region self_pay
        /// <summary>
        /// 个人现金
        /// </summary>
        public double Self_pay
        {
            set
            {
                // Self_pay is stored apart from Cash_pay: setting Self_pay = 10 and Part_pay = 5
                // leaves Cash_pay at 0, because no property adds parts into it.
                self_pay = value;
            }
            get
            {
                return self_pay;
            }
        }
        #endregion self_pay

        #region part_pay
        /// <summary>
        /// 部分项目自付现金
        /// </summary>
        public double Part_pay
        {
            set
            {
                part_pay = value;
            }
            get
            {
                return part_pay;
            }
        }
        #endregion part_pay

        #region part_pay_offi
        /// <summary>
        /// 部分项目自付现金挂账
        /// </summary>
        public double Part_pay_offi
        {
            set
            {
                // Each _offi amount is stored apart from its cash counterpart, so Part_pay and
                // Part_pay_offi can both be non-zero and neither adjusts the other.
                part_pay_offi = value;
            }
            get
            {
                return part_pay_offi;
            }
        }
        #endregion part_pay_offi

        #region start_pay
        /// <summary>
        /// 起付段费用个人现金
        /// </summary>
        public double Start_pay
        {
            set
            {
                start_pay = value;
            }
            get
            {
                return start_pay;
            }
        }
        #endregion start_pay

        #region start_pay_offi
        /// <summary>
        /// 起付段费用个人现金挂账
        /// </summary>
        public double Start_pay_offi
        {
            set
            {
                start_pay_offi = value;
            }
            get
            {
                return start_pay_offi;
            }
        }
        #endregion start_pay_offi

        #region base_pay
        /// <summary>
        /// 基本医疗费
        /// </summary>
        public double Base_pay
        {
            set
            {
                base_pay = value;
            }
            get
            {
                return base_pay;
            }
        }
        #endregion base_pay

        #region self_pay_seg
        /// <summary>
        /// 分段计算费用个人现金
        /// </summary>
        public double Self_pay_seg
        {
            set
            {
                self_pay_seg = value;
            }
            get
            {
                return self_pay_seg;
            }
        }
        #endregion self_pay_seg

        #region official_pay_seg
        /// <summary>
        /// 分段计算费用转挂账
        /// </summary>
        public double Official_pay_seg
        {
            set
            {
                // Official_pay_seg and Self_pay_seg are independent; changing one never moves
                // value into or out of the other.
                official_pay_seg = value;
            }
            get
            {
                return official_pay_seg;
            }
        }
        #endregion official_pay_seg

        #region additional_pay
        /// <summary>
        /// 超限价及自选项目费
        /// </summary>
        public double Additional_pay
        {
            set
            {
                additional_pay = value;
            }
            get
            {
                return additional_pay;
            }
        }
        #endregion additional_pay

        #region additional_pay_cash
        /// <summary>
        /// 超限价及自选项目个人现金
        /// </summary>
        public double Additional_pay_cash
        {
            set
            {
                additional_pay_cash = value;
            }
            get
            {
                return additional_pay_cash;
            }
        }
        #endregion additional_pay_cash

        #region additional_pay_offi
        /// <summary>
        /// 超限价及自选项目个人转挂账
        /// </summary>
        public double Additional_pay_offi
        {
            set
            {
                additional_pay_offi = value;
            }
            get
            {
                return additional_pay_offi;
            }
        }
        #endregion additional_pay_offi

        #region declare_pay
        /// <summary>
        /// 申报不合理费用
        /// </summary>
        public double Declare_pay
        {
            set
            {
                // Declare_pay is only stored; nothing here subtracts it from Total_pay or from any
                // other amount.
                declare_pay = value;
            }
            get
            {
                return declare_pay;
            }
        }
        #endregion

        #region self_pay_exceed
        /// <summary>
        /// 超出统筹支付限额金额现金
        /// </summary>
        public double Self_pay_exceed
        {
            set
            {
                self_pay_exceed = value;
            }
            get
            {
                return self_pay_exceed;
            }
        }
        #endregion

        #region cash_pay
        /// <summary>
        /// 个人现金支付总额
        /// </summary>
        public double Cash_pay
        {
            set
            {
                // Cash_pay is a plain field like the rest: it is not recomputed when the parts
                // change, so after editing any part it must be set again to stay in step.
                cash_pay = value;
            }
            get
            {
                return cash_pay;
            }
        }
        #endregion cash_pay

        #region acct_pay
        /// <summary>
        /// 个人账户支付
        /// </summary>
        public double Acct_pay
        {
            set
            {
                acct_pay = value;
            }
            get
            {
                return acct_pay;
            }
        }
        #endregion acct_pay

        #region official_pay
        /// <summary>
        /// 个人挂账金额
        /// </summary>
        public double Official_pay
        {
            set
            {
                // Official_pay, like every amount here, starts at 0.0 on a new instance, so an
                // unset value cannot be told apart from a real zero.
                official_pay = value;
            }
            get
            {
                return official_pay;
            }
        }
        #endregion official_pay

        #endregion 属性
    }
}
