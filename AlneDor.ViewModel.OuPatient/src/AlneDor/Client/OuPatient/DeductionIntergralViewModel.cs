/*
 * Lets a charge be paid from a member card. The amount due and a card ID arrive from the event
 * aggregator. A patient search loads that patient's phone number, member card and card balance.
 * The confirm command checks either the card password or an entered verification code, then checks
 * the balance against the amount. Only when all checks pass does it publish the chosen card to the
 * charge screen. The constructor registers the subscription before creating the commands, and
 * IsNext holds the result of the last confirm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Presenter;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.IServices.OuSystem;
using AlneDor.Config.Service;
using AlneDor.Model.Parameter;
using AlneDor.IServices.Common;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 办理积分抵扣ViewModel
    /// </summary>
   public class DeductionIntergralViewModel : ViewModelBase
    {
       private String _phoneNum;
       private String _inputVerifyCode;
       /// <summary>
       /// Selects how Check works: when this is empty or whitespace, the card password is checked;
       /// otherwise InputVerifyCode must equal it. Within this class only its initializer assigns
       /// it.
       /// </summary>
       public String verifyCode = "";//验证码
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeductionIntergralViewModel()
        {
            // The subscription is registered before the commands are built, so an amount published
            // at any later time is captured.
            SubscribeInit();
            Init();
        }

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // The command parameter is cast with as, so a parameter of any other type reaches
            // QuickSearchPatientExecu as null and is ignored there.
            QuickSearchPatientCommand = new ViewModelCommand(obj => QuickSearchPatientExecu(obj as EventInformation<EventArgs>));
            BtnOKClickCommand = new ViewModelCommand(obj => BtnOKClickExecu());
        }

        /// <summary>
        /// 订阅初始化
        /// </summary>
        private void SubscribeInit()
        {
            // 实收金额
            EventAggregatorInstance.Subscribe<List<KeyValuePair<int, double>>>(this, "收费付款实收金额-DeductionIntergralViewModel", lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    // Only the first pair is used: its Value becomes the amount due and its Key
                    // the card ID. For example, [(7, 120.5)] gives ActualAmount 120.5 and
                    // CurrentVipCardID 7. A null or empty list leaves both unchanged.
                    ActualAmount = lst.FirstOrDefault().Value;
                    CurrentVipCardID = lst.FirstOrDefault().Key;
                }
            });
        }

        #endregion

        #region 命令

        public ICommand QuickSearchPatientCommand
        {
            get;
            private set;
        }

        public ICommand BtnOKClickCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 快速查询患者
        /// </summary>
        /// <param name="eventInfo"></param>
        private void QuickSearchPatientExecu(EventInformation<EventArgs> eventInfo)
        {
            // Only a RoutedPropertyChangedEventArgs<int> carries the selected patient ID, in
            // NewValue; other events change nothing.
            if (eventInfo != null && eventInfo.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                RoutedPropertyChangedEventArgs<int> arg = eventInfo.EventArgs as RoutedPropertyChangedEventArgs<int>;
                int vID = arg.NewValue;
                if (vID > 0)
                {
                    // 查询就诊
                    List<VipCard> lstCard = DBClientService.GetList<VipCard>("PatID=@0", vID);
                    BsPatient bp = DBClientService.GetModelByID<BsPatient>(vID);
                    // The phone number is copied from the patient record before the cards are
                    // examined, so it is set even when the patient has no card.
                    PhoneNum = bp.Mobile;

                    if (lstCard != null && lstCard.Count > 0)
                    {
                        // With several cards the user picks one in a dialog. Cancelling clears the
                        // card and balance and returns before any balance lookup.
                        if (lstCard.Count > 1)
                        {
                            // 选择会员
                          VipCard vipCard =   FrmSelectVipCard.SelectShow(lstCard);
                          if (vipCard != null)
                          {
                              VipCardInfo = vipCard;
                          }
                          else
                          {
                              Balance = 0;
                              VipCardInfo = new VipCard();
                              return;
                          }
                        }
                        else
                        {
                            VipCardInfo = lstCard.FirstOrDefault();
                        }
                        // The balance is loaded only after VipCardInfo is set, because
                        // GetPatientBalance queries by VipCardInfo.ID.
                        Balance = GetPatientBalance();
                    }
                    else
                    {
                        // The patient has no member card, so the card and balance are cleared and
                        // the user is prompted.
                        Balance = 0;
                        VipCardInfo = new VipCard();
                        FrmMessageRemind.Show("请选择会员！", "提示");
                    }
                }
                else
                {
                    // An ID of zero or less clears the card and balance without a prompt.
                    Balance = 0;
                    VipCardInfo = new VipCard();
                }
            }
        }

        /// <summary>
        /// 按钮确定点击事件
        /// </summary>
        private void BtnOKClickExecu()
        {
            // IsNext is reset first, so any failed check leaves it false.
            IsNext = false;
            if (Check())
            {
                IsNext = true;
                EventAggregatorInstance.Publish<VipCard>(VipCardInfo, "代付款会员信息-FrmChargeInvoiceViewModel");
            }
        }

        #endregion
        #region 属性

        /// <summary>
        /// Starts as an empty card, so Check and GetPatientBalance can read its members before any
        /// search.
        /// </summary>
        private VipCard _vipCard = new VipCard();
        /// <summary>
        /// 会员信息
        /// </summary>
        public VipCard VipCardInfo
        {
            get
            {
                return _vipCard;
            }
            set
            {
                SetProperty<VipCard>(ref _vipCard, value, true);
            }
        }

        /// <summary>
        /// Set only from the Key of the first pair in the amount subscription.
        /// </summary>
        private int _currentVipCardID = 0;
        /// <summary>
        /// 当前显示会员信息
        /// </summary>
        public int CurrentVipCardID
        {
            get
            {
                return _currentVipCardID;
            }
            set
            {
                SetProperty<int>(ref _currentVipCardID, value, true);
            }
        }

        /// <summary>
        /// 来自会员卡的余额
        /// </summary>
        private Double _banlance = 0;
        public Double Balance
        {
            get
            {
                return _banlance;
            }
            set
            {
                SetProperty<Double>(ref _banlance, value);
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        private String _anOtherPassWord = string.Empty;
        public String AnOtherPassWord
        {
            get
            {
                return _anOtherPassWord;
            }
            set
            {
                SetProperty<String>(ref _anOtherPassWord, value);
            }
        }

        /// <summary>
        /// 手机号码
        /// </summary>
        public String PhoneNum
        {
            get { return _phoneNum; }
            set { SetProperty<String>(ref _phoneNum, value); }
        }
        /// <summary>
        /// 验证码
        /// </summary>
        public String InputVerifyCode
        {
            get { return _inputVerifyCode; }
            set { SetProperty<String>(ref _inputVerifyCode, value); }
        }

        /// <summary>
        /// 验证结果
        /// </summary>
        private Boolean _isNext = false;
        public Boolean IsNext
        {
            get { return _isNext; }
            set { SetProperty<Boolean>(ref _isNext, value); }
        }

        /// <summary>
        /// 实收金额
        /// </summary>
        private double _actualAmount = 0;
        public double ActualAmount
        {
            get { return _actualAmount; }
            set { SetProperty<Double>(ref _actualAmount, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取患者余额
        /// </summary>
        /// <returns>Double</returns>
        private Double GetPatientBalance()
        {
            // Balance is read from the first recharge record returned for the card, and is 0 when
            // there are none. For example, records with balances 300 then 50 give 300.
            List<OuRecharge> lstRecharge = AlneDor.Config.Service.OuPatient.GetOuRechargeListByVipCardID(VipCardInfo.ID);
            Double balance = 0;
            if (lstRecharge != null && lstRecharge.Count != 0) balance = lstRecharge.FirstOrDefault().Balance;

            return balance;
        }

        /// <summary>
        /// 检查密码
        /// </summary>
        /// <returns>bool</returns>
        private bool Check()
        {
            //判断是密码验证还是手机短信验证
            if (string.IsNullOrWhiteSpace(verifyCode))
            {
                // Password path: the typed text must equal the card's Password exactly, by ordinal
                // string comparison.
                if (AnOtherPassWord != VipCardInfo.Password)
                {
                    FrmMessageRemind.Show("密码错误，收费失败！", "提示");
                    return false;
                }
                else if (Balance == 0 || Balance < ActualAmount)
                {
                    // A zero balance is rejected even when the amount due is 0. Otherwise the
                    // balance must cover the amount: a balance of 80 against 100 fails, while 100
                    // against 100 passes.
                    FrmMessageRemind.Show("当前会员卡余额不足，收费失败！", "提示");
                    return false;
                }
                else
                    return true;
            }
            else 
            {
                // Verification-code path: the entered code must equal verifyCode exactly, and then
                // the same balance rule as the password path applies.
                if (InputVerifyCode != verifyCode)
                {
                    FrmMessageRemind.Show("验证码错误，收费失败！", "提示");
                    return false;
                }
                else if (Balance == 0 || Balance < ActualAmount)
                {
                    FrmMessageRemind.Show("当前会员卡余额不足，收费失败！", "提示");
                    return false;
                }
                else
                    return true;
            }
        }

        #endregion
    }
}
