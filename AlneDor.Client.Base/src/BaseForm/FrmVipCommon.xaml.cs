/*
 * A WPF dialog with two layouts, chosen by constructor: one shows a current amount with individual
 * and given parts for entering refund amounts, the other relabels the same controls to change an
 * old card number to a new one. Flag, taken from the tag argument, decides how the OK button
 * checks input. When the check passes, the dialog sets DialogResult to true and closes, so a
 * ShowDialog caller can read RefundIndividualPay, RefundGivenamount or NewCardNo. The back button
 * closes without setting a result.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// Interaction logic for FrmVipCommon.xaml
    /// </summary>
    public partial class FrmVipCommon : Window
    {
        /// <summary>
        /// Mode code from the constructor's tag: Btn_OK_Click checks amounts for 0 and a card
        /// number for 2, and accepts any other value without checks.
        /// </summary>
        private int _flag;
        private double _currentAmount;
        private double _givenamount;
        private double _individualPay;
        /// <summary>
        /// No code in this class assigns the refund amounts, so their values come from outside it;
        /// the OK check only reads them.
        /// </summary>
        private double _refundIndividualPay;
        private double _refundGivenamount;
        private string _newCardNo;
        public int Flag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }
        public double CurrentAmount
        {
            get
            {
                return _currentAmount;
            }
            set
            {
                _currentAmount = value;
            }
        }
        public double Givenamount
        {
            get
            {
                return _givenamount;
            }
            set
            {
                _givenamount = value;
            }
        }
        public double IndividualPay
        {
            get
            {
                return _individualPay;
            }
            set
            {
                _individualPay = value;
            }
        }
        public double RefundIndividualPay
        {
            get
            {
                return _refundIndividualPay;
            }
            set
            {
                _refundIndividualPay = value;
            }
        }
        public double RefundGivenamount
        {
            get
            {
                return _refundGivenamount;
            }
            set
            {
                _refundGivenamount = value;
            }
        }
        public string NewCardNo
        {
            get
            {
                return _newCardNo;
            }
            set
            {
                _newCardNo = value;
            }
        }


        public FrmVipCommon()
        {
            InitializeComponent();
        }
        public FrmVipCommon(double currentAmount, double individualPay, double givenamount, int tag)
        {
            InitializeComponent();
            this.Flag = tag;
            this.CurrentAmount = currentAmount;
            this.Givenamount = givenamount;
            this.IndividualPay = individualPay;
            // Makes the window's own properties the source for bindings in its markup.
            this.DataContext = this;
            // The amount layout has no use for card number entry, so it is hidden.
            this.txtCardNo.Visibility = Visibility.Hidden;
        }

        public FrmVipCommon(string vipCardNo, int tag)
        {
            InitializeComponent();
            this.Flag = tag;
            this.DataContext = this;
            // Relabels the title and fields for a card number change, shows the old number as text
            // and hides the amount controls.
            this.tbTitle.Text = "修改卡号";
            this.tbCurrentAmount.Text = "旧 卡 号";
            this.tbkCurrentAmount.Text = vipCardNo;
            this.tbRefundAmount.Text = "新 卡 号";
            this.tbConfirm.Text = "确认修改";
            this.txtRefundAmount.Visibility = Visibility.Hidden;
            this.tbkIndividualPay.Visibility = Visibility.Hidden;
            this.tbkGivenamount.Visibility = Visibility.Hidden;
            this.tbRefundAmount1.Visibility = Visibility.Hidden;
            this.txtRefundAmount1.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 单击按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            if (Flag == 0)
            {
                // Rejects only when both refund amounts are exactly zero, so one nonzero value
                // passes; for example, 0 and 5 is accepted.
                if (RefundIndividualPay == 0 && RefundGivenamount == 0)
                {
                    FrmMessageRemind.Show("请输入正确的金额！");
                    return;
                }
            }
            else if (Flag == 2)
            {
                if (string.IsNullOrWhiteSpace(this.txtCardNo.Text))
                {
                    FrmMessageRemind.Show("请输入正确的卡号！");
                    return;
                }
                // Copied only in mode 2, so NewCardNo stays unset in other modes.
                this.NewCardNo = this.txtCardNo.Text;
            }
            // A true DialogResult tells a ShowDialog caller that the input was accepted.
            this.DialogResult = true;
            this.Close();
        }


    }
}
