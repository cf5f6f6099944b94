/*
 * Runs a WPF dialog for four kinds of member-card task, chosen by which constructor is called:
 * deducting points and referral reward, listing referrers' awarded points, converting referral
 * reward into stored balance, and checking a card password or an SMS code. Each constructor shows
 * one canvas, hides the others, sets BtnType for most modes and binds the window to itself.
 * Btn_OK_Click then branches on BtnType to check input and write VipIntegral, VipCard or
 * OuRecharge records through DBClientService. It sets IsReturn and DialogResult for the caller to
 * read once the dialog closes. For SMS checks, btnVerifyCode_Click stores the sent code and starts
 * a one-second countdown in timer_Tick, which clears the code when it runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Config;
using System.Windows.Forms;
using AlneDor.Toolkit;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// DeductionIntergral.xaml 的交互逻辑
    /// </summary>
    public partial class DeductionIntergral
    {
        #region =================================================变量定义=================================================

        private int _patID;
        private int _mzregID;
        /// <summary>
        /// Points to deduct in mode 1; must not exceed _totalIntegral and is written as a negative
        /// record.
        /// </summary>
        private double _integral = 0.0;
        /// <summary>
        /// Available points: summed from the card's records in the appointment constructor, or
        /// passed in by the caller in the manual constructor; the upper bound for _integral.
        /// </summary>
        private double _totalIntegral = 0.0;
        /// <summary>
        /// Result flag the caller reads after closing; each mode sets it differently, as described
        /// in BtnBack_Click and Btn_OK_Click.
        /// </summary>
        private bool _isReturn = false;
        private double _reward = 0.0;
        /// <summary>
        /// Referral reward to convert in mode 3; accepted only from 0 up to the card's
        /// IntroducerReward.
        /// </summary>
        private double _convertReward = 0.0;
        private double _balance = 0.0;
        private double _individualPaycou = 0.0;
        /// <summary>
        /// Mode switch for Btn_OK_Click: 1 deducts points and reward, 2 shows referrer points, 3
        /// converts reward to balance, 4 checks a password or SMS code; 0 makes OK just close.
        /// </summary>
        private int _btnType = 0;
        private string _reMark;
        private string _passWords = string.Empty;
        private string _passWord;
        /// <summary>
        /// Starts as an empty VipCard rather than null, so VipCardInfo stays non-null unless a
        /// caller assigns null.
        /// </summary>
        private VipCard _vipCardInfo = new VipCard();
        /// <summary>
        /// Integral records of the patient's first card; only GetPatientIntegral reads them.
        /// </summary>
        private List<VipIntegral> LstVipIntegral = new List<VipIntegral>();
        /// <summary>
        /// Rows shown in the referrer modes.
        /// </summary>
        private List<VipIntegral> _lstVipIntegralCollect = new List<VipIntegral>();
        /// <summary>
        /// A System.Windows.Forms timer, which raises Tick on the thread that created it, so
        /// timer_Tick can touch controls directly.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// Empty means OK checks the password; otherwise it holds the code returned by SendMessage
        /// until the countdown expires or sending fails.
        /// </summary>
        private string verifyCode = "";
        /// <summary>
        /// Seconds left in the countdown; reset to 120 whenever the countdown stops.
        /// </summary>
        private int time = 120;
        #endregion  //变量定义

        #region =================================================构造函数=================================================

        /// <summary>
        /// 病历扣积分
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="mzregId"></param>
        public DeductionIntergral(int patId, int mzregId)
        {
            InitializeComponent();
            // Mode 1 for a missed appointment: remark box shown, reward box hidden.
            BtnType = 1;
            canvaskoujf.Visibility = System.Windows.Visibility.Visible;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Hidden;
            gridremark.Visibility = System.Windows.Visibility.Visible;
            gridReward.Visibility = System.Windows.Visibility.Hidden;
            canvaspword.Visibility = System.Windows.Visibility.Hidden;
            MzregID = mzregId;
            PatID = patId;
            //根据病人ID获取账户信息
            List<VipCard> lstVipCard = DBClientService.GetList<VipCard>("PatID=@0", new object[] { PatID });
            //获取积分列表
            if (lstVipCard.Count > 0)
            {
                // Only the first card's records are totalled; if the patient has no card,
                // TotalIntegral stays 0 and OK rejects any positive Integral.
                LstVipIntegral = OuPatient.GetLstVipIntegralListByCardID(lstVipCard.FirstOrDefault().ID);
                TotalIntegral = GetPatientIntegral();
            }
            // Editable default; it becomes the Comments of the deduction record.
            ReMark = "预约未到扣除积分";//默认备注信息
            // Set after the fields are filled, so bindings read the loaded values when first
            // evaluated.
            DataContext = this;
        }

        /// <summary>
        /// 手动调整扣积分
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="vipCardID"></param>
        /// <param name="totalIntegral"></param>
        public DeductionIntergral(int patId, int vipCardID, double totalIntegral)
        {
            InitializeComponent();
            // Mode 1 for manual adjustment: the reward box is shown so referral reward can be
            // deducted too, and the remark box is hidden.
            BtnType = 1;
            canvaskoujf.Visibility = System.Windows.Visibility.Visible;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Hidden;
            gridremark.Visibility = System.Windows.Visibility.Hidden;
            gridReward.Visibility = System.Windows.Visibility.Visible;
            canvasreward.Visibility = System.Windows.Visibility.Hidden;
            canvaspword.Visibility = System.Windows.Visibility.Hidden;
            PatID = patId;
            // In OK this card is used only when the patient has more than one card and its ID is
            // positive.
            VipCard vipCard = VipCardInfo = DBClientService.GetModelByID<VipCard>(vipCardID);
            // Taken from the caller as is; not recomputed from records here.
            TotalIntegral = totalIntegral;//会员扣除积分
            ReMark = "会员管理扣除积分";//默认备注信息
            DataContext = this;
        }

        /// <summary>
        /// 推荐人奖励积分
        /// </summary>
        /// <param name="introducerpatId"></param>
        /// <param name="introducerName"></param>
        /// <param name="ItotalIntegral"></param>
        public DeductionIntergral(int introducerpatId, string introducerName, double ItotalIntegral)
        {
            InitializeComponent();
            // Mode 2 shows a single referrer row; OK writes nothing and closes with IsReturn
            // false.
            BtnType = 2;
            canvaskoujf.Visibility = System.Windows.Visibility.Hidden;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Visible;
            canvasreward.Visibility = System.Windows.Visibility.Hidden;
            canvaspword.Visibility = System.Windows.Visibility.Hidden;
            tbTitle.Text = "推荐人获得积分";
            LstVipIntegralCollect.Add(new VipIntegral { Comments = "一级推荐人(初级推荐人)", OperName = introducerName, Integral = ItotalIntegral });
            DataContext = this;
        }
        /// <summary>
        /// 推荐人奖励积分
        /// </summary>
        /// <param name="listIntegral"></param>
        public DeductionIntergral(List<VipIntegral> listIntegral)
        {
            InitializeComponent();
            // No BtnType is set here, so it stays 0 and OK only sets DialogResult and closes.
            canvaskoujf.Visibility = System.Windows.Visibility.Hidden;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Visible;
            canvasreward.Visibility = System.Windows.Visibility.Hidden;
            canvaspword.Visibility = System.Windows.Visibility.Hidden;
            tbTitle.Text = "推荐人获得积分";
            if (listIntegral != null)
            {
                // Stores the caller's list object itself, so the OperName values overwritten below
                // are visible to the caller too.
                LstVipIntegralCollect = listIntegral;
                // One database lookup per row: OperName becomes the name of the patient whose ID
                // is in the row's PatID.
                LstVipIntegralCollect.ForEach(t =>
                t.OperName = DBClientService.GetModelByID<BsPatient>(t.PatID).Name);
            }
            DataContext = this;
        }

        /// <summary>
        /// 推荐奖励兑换余额
        /// </summary>
        /// <param name="vipCard"></param>
        /// <param name="balance"></param>
        /// <param name="IndividualPaycou"></param>
        public DeductionIntergral(VipCard vipCard, double balance, double IndividualPaycou)
        {
            InitializeComponent();
            tbTitle.Text = "推荐奖励兑换余额";
            // Values are copied only for a non-null card with a positive ID; otherwise Balance,
            // IndividualPaycou and Reward stay 0 and VipCardInfo keeps the empty default card.
            if (vipCard != null)
            {
                if (vipCard.ID > 0)
                {
                    Balance = balance;
                    this.IndividualPaycou = IndividualPaycou;
                    VipCardInfo = vipCard;
                    // Shown for information; OK checks ConvertReward against
                    // VipCardInfo.IntroducerReward, not against this copy.
                    Reward = vipCard.IntroducerReward;
                }
            }
            BtnType = 3;
            canvaskoujf.Visibility = System.Windows.Visibility.Hidden;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Hidden;
            canvasreward.Visibility = System.Windows.Visibility.Visible;
            canvaspword.Visibility = System.Windows.Visibility.Hidden;
            DataContext = this;
        }
        /// <summary>
        /// 密码验证
        /// </summary>
        /// <param name="vipCard"></param>
        public DeductionIntergral(VipCard vipCard)
        {
            InitializeComponent();
            tbTitle.Text = "密码";
            if (vipCard != null)
            {
                if (vipCard.ID > 0)
                {
                    VipCardInfo = vipCard;
                    // BtnType becomes 4 only for a card with a positive ID; otherwise it stays 0
                    // and OK closes without a password check.
                    BtnType = 4;
                }
            }
            canvaskoujf.Visibility = System.Windows.Visibility.Hidden;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Hidden;
            canvasreward.Visibility = System.Windows.Visibility.Hidden;
            canvaspword.Visibility = System.Windows.Visibility.Visible;
            DataContext = this;
        }

        /// <summary>
        /// 密码验证
        /// </summary>
        /// <param name="vipCard"></param>
        /// <param name="mobile"></param>
        public DeductionIntergral(VipCard vipCard, string mobile)
        {
            InitializeComponent();
            tbTitle.Text = "密码";
            if (vipCard != null)
            {
                if (vipCard.ID > 0)
                {
                    VipCardInfo = vipCard;
                    BtnType = 4;
                }
            }
            // Destination number that btnVerifyCode_Click sends the code to.
            txtPhone.Text = mobile;
            canvaskoujf.Visibility = System.Windows.Visibility.Hidden;
            canvaszengsongjf.Visibility = System.Windows.Visibility.Hidden;
            canvasreward.Visibility = System.Windows.Visibility.Hidden;
            canvaspword.Visibility = System.Windows.Visibility.Visible;
            // Differs from the password constructor only by showing the phone and verify-code
            // area.
            gdVerifyCode.Visibility = System.Windows.Visibility.Visible;
            DataContext = this;
        }
        #endregion //构造函数

        #region  =================================================属性=================================================
        /// <summary>
        /// 病人ID
        /// </summary>
        public int PatID
        {
            get { return _patID; }
            // Only the constructors assign it.
            private set { _patID = value; }
        }

        public int MzregID
        {
            get { return _mzregID; }
            private set { _mzregID = value; }
        }

        /// <summary>
        /// 积分
        /// </summary>
        public double Integral
        {
            get { return _integral; }
            set { _integral = value; }
        }

        /// <summary>
        /// 总积分
        /// </summary>
        public double TotalIntegral
        {
            get { return _totalIntegral; }
            set { _totalIntegral = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string ReMark
        {
            get { return _reMark; }
            set { _reMark = value; }
        }
        /// <summary>
        /// 是否确定
        /// </summary>
        public bool IsReturn
        {
            get { return _isReturn; }
            set { _isReturn = value; }
        }
        /// <summary>
        /// 佣金
        /// </summary>
        public double Reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
        /// <summary>
        /// 转换佣金
        /// </summary>
        public double ConvertReward
        {
            get { return _convertReward; }
            set { _convertReward = value; }
        }

        /// <summary>
        /// 余额
        /// </summary>
        public double Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        /// <summary>
        /// 现金充值
        /// </summary>
        public double IndividualPaycou
        {
            get { return _individualPaycou; }
            set { _individualPaycou = value; }
        }

        /// <summary>
        /// 点击按钮标志
        /// </summary>
        public int BtnType
        {
            get { return _btnType; }
            // Fixed at construction; Btn_OK_Click and BtnBack_Click branch on it.
            private set { _btnType = value; }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string PassWords
        {
            get { return _passWords; }
            private set { _passWords = value; }
        }

        /// <summary>
        /// 密码输入框
        /// </summary>
        public string PassWord
        {
            get { return _passWord; }
            set { _passWord = value; }
        }

        public VipCard VipCardInfo
        {
            get { return _vipCardInfo; }
            set { _vipCardInfo = value; }
        }
        /// <summary>
        /// 带返回列表
        /// </summary>
        public List<VipIntegral> LstVipIntegralCollect
        {
            get { return _lstVipIntegralCollect; }
            set { _lstVipIntegralCollect = value; }
        }
        #endregion //属性

        #region  =================================================事件=================================================
        private static Action<VipIntegral> DetailsEvent;

        #endregion //事件

        #region  =================================================方法=================================================

        #region =========================按钮事件=========================
        /// <summary>
        /// 取消button事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling a password check gives IsReturn false so the caller treats it as not
            // verified; every other mode returns true. DialogResult is not set on cancel.
            if (BtnType == 4)
                IsReturn = false;
            else
                IsReturn = true;
            Close();
        }


        /// <summary>
        /// 确定button事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            if (BtnType == 1)
            {
                // For example, TotalIntegral 100 and Integral 120 is rejected before anything is
                // written, and the dialog stays open.
                if (Integral > TotalIntegral)
                {
                    FrmMessageRemind.Show("积分不能大于账户总积分!");
                    return;
                }
                //根据病人ID获取账户信息
                List<VipCard> lstVipCard = DBClientService.GetList<VipCard>("PatID=@0", new object[] { PatID });
                // Cards are re-read at click time; with none found, nothing is written and the
                // dialog still closes with DialogResult true. The target card is VipCardInfo when
                // the patient has several cards and VipCardInfo has a positive ID, otherwise the
                // first card. Reward is checked against that card's IntroducerReward before any
                // write, so a reward that is too large aborts both deductions.
                if (lstVipCard != null && lstVipCard.Count > 0)
                {
                    //扣除积分判断
                    if (Reward > ((lstVipCard.Count > 1 && VipCardInfo != null && VipCardInfo.ID > 0) ? VipCardInfo.IntroducerReward : lstVipCard.FirstOrDefault().IntroducerReward))
                    { FrmMessageRemind.Show("推荐奖励不足!"); return; }
                    if (Integral > 0)
                    {
                        // A new record with negative Integral and ManualAdjustment status, e.g. 30
                        // gives -30; GetPatientIntegral adds non-Use records, so the total drops
                        // by 30.
                        VipIntegral vipintegralnew = new VipIntegral();
                        vipintegralnew.PatID = PatID;
                        vipintegralnew.VipCardID = (lstVipCard.Count > 1 && VipCardInfo != null && VipCardInfo.ID > 0) ? VipCardInfo.ID : lstVipCard.FirstOrDefault().ID;
                        vipintegralnew.Integral = 0 - Integral;
                        vipintegralnew.OperId = UserProfiles.UserID;
                        // Server time, not the local clock, is stamped on the record.
                        vipintegralnew.OperTime = DBClientService.GetServerTime();
                        vipintegralnew.OperStatus = (int)CommonEnum.VipIntegralOpeStatus.ManualAdjustment;//手动调整
                        vipintegralnew.Comments = ReMark;
                        vipintegralnew.IsActive = true;
                        DBClientService.Add(vipintegralnew);
                        FrmMessageRemind.Show("积分扣除成功!");
                    }
                    //扣除推荐奖励
                    if (Reward > 0)
                    {
                        // Same card choice as the check above; with several cards but no positive
                        // VipCardInfo.ID, nothing is updated and no message is shown.
                        if (lstVipCard.Count > 1 && VipCardInfo != null)
                        {
                            if (VipCardInfo.ID > 0)
                            {
                                VipCardInfo.IntroducerReward = VipCardInfo.IntroducerReward - Reward;
                                DBClientService.Update(VipCardInfo);
                                FrmMessageRemind.Show("推荐奖励扣除成功!");
                            }
                        }
                        else
                        {
                            VipCard vipcardnew = lstVipCard.FirstOrDefault();
                            // Reduced in memory before the ID check; saved only when the first
                            // card has a positive ID.
                            vipcardnew.IntroducerReward = vipcardnew.IntroducerReward - Reward;
                            if (vipcardnew.ID > 0)
                                DBClientService.Update(vipcardnew);
                            FrmMessageRemind.Show("推荐奖励扣除成功!");
                        }
                    }
                    // Runs after the writes; when both are zero nothing was written, and returning
                    // keeps the dialog open for input.
                    if (Integral == 0 && Reward == 0) { FrmMessageRemind.Show("请填写积分或推荐奖励!"); return; }
                }
            }
            else if (BtnType == 2)
            {
                // Nothing is written in this mode.
                IsReturn = false;
            }
            else if (BtnType == 3)
            {
                if (VipCardInfo != null)
                {
                    // The amount must lie between 0 and the card's current IntroducerReward,
                    // inclusive.
                    if (ConvertReward < 0 || ConvertReward > VipCardInfo.IntroducerReward)
                    { FrmMessageRemind.Show("推荐奖励不足!"); return; }
                    OuRecharge ourecharge = new OuRecharge();
                    ourecharge.PatID = VipCardInfo.PatID;
                    ourecharge.CardNo = VipCardInfo.CardNo;
                    // For example, Balance 500, IndividualPaycou 300 and ConvertReward 50 give
                    // Balance 550, IndividualPay 350, Givenamount 200, and 50 in both
                    // IndividualPayhis and Income.
                    ourecharge.Balance = Balance + ConvertReward;//余额
                    ourecharge.IndividualPay = IndividualPaycou + ConvertReward;//现金
                    ourecharge.Givenamount = ourecharge.Balance - ourecharge.IndividualPay;//赠送
                    ourecharge.IndividualPayhis = ConvertReward;//转入金额
                    ourecharge.Income = ConvertReward;//现金
                    ourecharge.LocationId = UserProfiles.LocationID;
                    ourecharge.PayOut = 0;
                    // Local time here, unlike the server time used in mode 1.
                    ourecharge.OperTime = DateTime.Now;
                    ourecharge.OperId = UserProfiles.UserID;
                    ourecharge.Comments = "推荐奖励兑换余额";
                    ourecharge.OperType = (int)CommonEnum.Recharge.zengjia;
                    ourecharge.PayWay = 0;
                    ourecharge.VipCardID = VipCardInfo.ID;
                    // A return above 0 counts as success; the card's reward is reduced only then,
                    // so a failed insert leaves it untouched.
                    int r = DBClientService.Add(ourecharge);
                    if (r > 0)
                    {
                        VipCardInfo.IntroducerReward = VipCardInfo.IntroducerReward - ConvertReward;
                        if (VipCardInfo.ID > 0)
                            DBClientService.Update(VipCardInfo);
                        // Updated so the caller can read the new totals after the dialog closes.
                        Balance = ourecharge.Balance;
                        IndividualPaycou = ourecharge.IndividualPay;
                        FrmMessageRemind.Show("兑换成功！");
                    }
                    else
                    {
                        FrmMessageRemind.Show("兑换失败！");
                    }
                }
            }
            else if (BtnType == 4)
            {
                // Starts false; only a matching password or code sets it true, and every failed
                // check returns and keeps the dialog open.
                IsReturn = false;
                if (VipCardInfo != null)
                {
                    // Which secret is checked depends on whether an SMS code is pending.
                    if (string.IsNullOrWhiteSpace(verifyCode))
                    {
                        if (!string.IsNullOrWhiteSpace(PassWord))
                        {
                            // The entry is trimmed, but the stored password is compared as is,
                            // with exact case.
                            if (PassWord.Trim() != VipCardInfo.Password)
                            {
                                FrmMessageRemind.Show("密码错误！");
                                return;
                            }
                            else
                            {
                                IsReturn = true;
                            }
                        }
                        else
                        {
                            FrmMessageRemind.Show("密码不能为空！");
                            return;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(txtverifyCode.Text))
                        {
                            // Exact comparison; the typed code is not trimmed.
                            if (txtverifyCode.Text != verifyCode)
                            {
                                FrmMessageRemind.Show("验证码错误！");
                                return;
                            }
                            else
                            {
                                IsReturn = true;
                            }
                        }
                        else
                        {
                            FrmMessageRemind.Show("验证码不能为空！");
                            return;
                        }
                    }
                }
            }
            // Reached by every mode unless a check returned early.
            DialogResult = true;
            Close();
        }
        #endregion  //按钮事件

        #region ==================布局事件=======================
        /// <summary>
        /// 窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is called only while the left button is down, because WPF throws
                // otherwise.
                DragMove();
            }
        }
        #endregion   //布局事件

        /// <summary>
        /// 计算积分
        /// </summary>
        private double GetPatientIntegral()
        {
            // Use-status records are subtracted and all others added; e.g. +50 earned, -30 manual
            // and 20 Use give 50 - 30 - 20 = 0. A null list gives 0.
            double sumIntegral = 0.0;
            if (LstVipIntegral != null)
            {
                foreach (VipIntegral vipIntegralModel in LstVipIntegral)
                {
                    if (vipIntegralModel.OperStatus != (int)CommonEnum.VipIntegralOpeStatus.Use)
                        sumIntegral += vipIntegralModel.Integral;
                    else
                        sumIntegral -= vipIntegralModel.Integral;
                }
            }
            return sumIntegral;
        }

        /// <summary>
        /// 验证码获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVerifyCode_Click(object sender, RoutedEventArgs e)
        {
            // A new timer is created on each click, but the button stays disabled until the
            // countdown ends or sending fails, so only one counts at a time.
            timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler((s, ev) => timer_Tick(s, ev));
            timer.Enabled = true;
            btnVerifyCode.IsEnabled = false;
            // Switches the dialog to code entry by swapping the code box in for the password box.
            txtverifyCode.Visibility = System.Windows.Visibility.Visible;
            txtPassWord.Visibility = System.Windows.Visibility.Hidden;
            try
            {
                // The helper's return value becomes the expected code; the phone text is passed as
                // typed.
                verifyCode = SendMessageHelper.SendMessage(txtPhone.Text);
            }
            catch (Exception ex)
            {
                // On failure the state before the click is restored: countdown stopped, no pending
                // code, and password entry shown again so the user can retry.
                FrmMessageRemind.Show(ex.Message);
                timer.Enabled = false;
                time = 120;
                verifyCode = "";
                tbverifyCode.Text = "获取验证码";
                btnVerifyCode.IsEnabled = true;
                txtverifyCode.Visibility = System.Windows.Visibility.Hidden;
                txtPassWord.Visibility = System.Windows.Visibility.Visible;
            }


        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Starting from 120, the label shows 120 down to 1 and the timer stops on the next
            // tick, about two minutes in all. Clearing verifyCode switches OK back to the password
            // check.
            if (time == 0)
            {
                timer.Enabled = false;
                time = 120;
                tbverifyCode.Text = "获取验证码";
                verifyCode = "";
                btnVerifyCode.IsEnabled = true;
                txtverifyCode.Visibility = System.Windows.Visibility.Hidden;
                txtPassWord.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Shows the remaining seconds, then counts down one.
                tbverifyCode.Text = time.ToString() + "秒";
                time--;
            }
        }
        #endregion  //方法
    }
}
