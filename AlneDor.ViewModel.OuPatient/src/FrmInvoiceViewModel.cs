/*
 * Keeps the current invoice number for charging windows and hands out numbers on request. When the
 * IsSetInvoiceNum system setting parses as true, numbers are kept locally in _currentInvoInfo.
 * They are read from the "GLOBAL.CurrInvoInfo" configuration list, or from the user's own maximum
 * when invoices are issued per person, advanced by CalculateNextInvoNo and persisted by
 * SaveInvoNo. Otherwise a server sequence supplies the number. The cashier, simplified-charge,
 * arrearage and document-query view models request numbers through request/response subscriptions.
 * The OK button validates a typed number, saves it, publishes it on this type's aggregator and
 * closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Client.Base;
using AlneDor.Utilities;
using AlneDor.Config.Service;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmInvoiceViewModel : ViewModelBase
    {
       
        /// <summary>
        /// The InvoiceType setter writes both fields together. _invoiceTypeInit is what the
        /// per-person and seezOutPatient checks read.
        /// </summary>
        private  EnumGblInvType _invoiceType;
        private EnumGblInvType _invoiceTypeInit;
        private CurrInvoInfo _currentInvoInfo = new CurrInvoInfo();
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmInvoiceViewModel));
        /// <summary>
        /// Holds the number confirmed with OK. In per-person mode GetInvoiceNoFromConfigFile reuses
        /// it, and CalculateNextInvoNo clears it.
        /// </summary>
        private string _manualInvoNo = string.Empty;
        private string _msgError ;

        public FrmInvoiceViewModel()
        {
            Init();
            SubscribeInit();
        }

        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand ButtonOkClickCommand { get; private set; }

        private void UserControlLoadedExecute(object parameter)
        {
            GetInvoiceNoFromConfigFile();
        }

        private void ButtonOkClickExecute(object parameter)
        {
            // The checks short-circuit, and each one sets MsgError, so the message shown comes
            // from the first failing check. The length check runs first so that the Substring
            // calls in the later checks have at least three characters. The last check returns
            // true when the number is already used.
            if (!CheckInvoNoLength(_currentInvoInfo.CurrInvoNo) || !CheckInvoNoTitle(_currentInvoInfo.CurrInvoNo)
                || !CheckInvoNoInInvoiceSetting(_currentInvoInfo.CurrInvoNo) || CheckInvoNoHasBeenUse(_currentInvoInfo.CurrInvoNo))
            {
                FrmMessageRemind.Show(MsgError);
                return;
            }
            // Remembered before saving, so a later per-person reload keeps this number instead of
            // recomputing it.
            _manualInvoNo = _currentInvoInfo.CurrInvoNo;
            SaveInvoNo();
            SelfEventAggregator.Publish<string>(_currentInvoInfo.CurrInvoNo);
            // Bound from the view with the hosting window as the parameter. The window is closed
            // only after the number has been published.
            if (parameter is System.Windows.Window)
            {
                (parameter as System.Windows.Window).Close();
            }
        }

        private void Init()
        {
            // Starts as outpatient charging; the setter also sets _invoiceTypeInit.
            InvoiceType = EnumGblInvType.chargeOutPatient;
            UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExecute(parameter); });
            ButtonOkClickCommand = new ViewModelCommand(parameter => { ButtonOkClickExecute(parameter); });
          
        }
        private void SubscribeInit()
        {
            IEventAggregator chargeEvent = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmCashierViewModel");
            // The handler's return value is the reply sent to the cashier. TryParse leaves the
            // flag false when the setting is missing or unparsable, so the server sequence is the
            // default. With the flag on, the stored number is advanced by one, saved, and the
            // advanced number is returned.
            chargeEvent.Subscribe<EnumGblInvType, string>(this, et =>
            {
                bool IsSetInvoiceNum = false;
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"),out IsSetInvoiceNum);
                if (IsSetInvoiceNum)
                {
                    string invoNo = CalculateNextInvoNo();
                    SaveInvoNo();
                    return invoNo;
                }
                else
                {
                    return  CommonServices.GenernateSequenceNo(((int)SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                }
                
            });
            //新增发票时设置当前发票最大号
            chargeEvent.Subscribe<KeyValuePair<int, EnumGblInvType>, string>(this, et =>
             {
                 return GetInvoiceNoFromConfigFile();
             });
            //新增保存发票时判断当前发票号是否被修改
            chargeEvent.Subscribe<KeyValuePair<string, EnumGblInvType>, string>(this, et =>
            {
                // Both numbers are compared after trimming: "AB0001 " against "AB0001" is equal,
                // and the reply is "". Any other value reloads the number and returns it.
                if (et.Key.Trim() != _currentInvoInfo.CurrInvoNo.Trim())
                {
                    return GetInvoiceNoFromConfigFile();
                }
                else
                {
                    return "";
                }
            });
            IEventAggregator chargeEvent2 = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmSimplifiedChargeViewModel");
            // Same as the cashier handler, except the server number comes from
            // GenernateBillSequenceNo.
            chargeEvent2.Subscribe<EnumGblInvType, string>(this, et =>
            {
                bool IsSetInvoiceNum = false;
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"),out IsSetInvoiceNum);
                if (IsSetInvoiceNum)
                {
                    string invoNo = CalculateNextInvoNo();
                    SaveInvoNo();
                    return invoNo;
                }
                else
                {
                    return CommonServices.GenernateBillSequenceNo(((int)SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                }
            });
            IEventAggregator arrearageManageEvent = AggregateMediator.Instance.GetEventAggregator(typeof(FrmArrearageManageViewModel));
            // Same logic as the cashier handler.
            arrearageManageEvent.Subscribe<EnumGblInvType, string>(this, et =>
            {
                bool IsSetInvoiceNum = false;
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out IsSetInvoiceNum);
                if (IsSetInvoiceNum)
                {
                    string invoNo = CalculateNextInvoNo();
                    SaveInvoNo();
                    return invoNo;
                }
                else
                {
                    return CommonServices.GenernateSequenceNo(((int)SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                }
            });

            IEventAggregator chargeEvent3 = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmDocumentQueryViewModel");
            // Same logic as the cashier handler.
            chargeEvent3.Subscribe<EnumGblInvType, string>(this, et =>
            {
                bool IsSetInvoiceNum = false;
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out IsSetInvoiceNum);
                if (IsSetInvoiceNum)
                {
                    string invoNo = CalculateNextInvoNo();
                    SaveInvoNo();
                    return invoNo;
                }
                else
                {
                    return CommonServices.GenernateSequenceNo(((int)SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                }
            });
        }

        public string GetInvoiceNoFromConfigFile()
        {
            bool IsSetInvoiceNum = false;
            bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out IsSetInvoiceNum);
            if (IsSetInvoiceNum)
            {
                // The comm type never carries a number.
                if (InvoiceType == EnumGblInvType.comm)
                {
                    return string.Empty;
                }
                // Per-person mode applies when the local IsInvoiceForPerson flag is true, or when
                // the initial type is seezOutPatient and IsRegInvoiceForPerson is true.
                // Convert.ToBoolean reads a null string as false and throws on text that is not a
                // boolean.
                if (Convert.ToBoolean(Utils.ReadLocalRegitFile("IsInvoiceForPerson")) || (_invoiceTypeInit == EnumGblInvType.seezOutPatient && Convert.ToBoolean(Utils.GetSystemSetting("IsRegInvoiceForPerson"))))
                {
                    _currentInvoInfo.Name = UserProfiles.UserCode;
                    // The number is reloaded from the user's maximum in three cases: it is empty,
                    // it is outside an open range issued to this user, or no manual number exists
                    // and IsInOuSameCurrInvo is true. The maximum is then advanced by one, e.g.
                    // "AB0099" becomes "AB0100".
                    if (_currentInvoInfo.CurrInvoNo == null || _currentInvoInfo.CurrInvoNo.Trim() == string.Empty || !CheckInvoNoInInvoiceSetting(_currentInvoInfo.CurrInvoNo)
                        || (_manualInvoNo.Trim() == string.Empty && Convert.ToBoolean(Utils.GetSystemSetting("IsInOuSameCurrInvo"))))
                    {
                        string invoNo = GetPersonMaxInvoNo(InvoiceType);
                        if (invoNo.Trim() != string.Empty)
                        {
                            _currentInvoInfo.CurrInvoNo = invoNo;
                            CalculateNextInvoNo();
                        }
                    }
                    else if (_manualInvoNo.Trim() != string.Empty)
                    {
                        _currentInvoInfo.CurrInvoNo = _manualInvoNo;
                    }
                }
                else
                {
                    // Shared mode copies the entry keyed by the type name; a missing list yields
                    // an empty reply.
                    ConfigurationList<CurrInvoInfo> list = ConfigManager<CurrInvoInfo>.GetList("GLOBAL.CurrInvoInfo");
                    if (list == null)
                    {
                        return string.Empty;
                    }
                    _currentInvoInfo.Key = list[InvoiceType.ToString()].Key;
                    _currentInvoInfo.CurrInvoNo = list[InvoiceType.ToString()].CurrInvoNo;
                    _currentInvoInfo.Name = list[InvoiceType.ToString()].Name;
                }
                // The object was changed in place. Assigning null and then the same object gives
                // the property two distinct values, so its setter runs for the update.
                CurrInvoInfo currInvoInfo = _currentInvoInfo;
                CurrentInvoInfo = null;
                CurrentInvoInfo = currInvoInfo;
                return _currentInvoInfo.CurrInvoNo;
            }
            else
            {
                // Server sequence when local numbering is off.
                return CommonServices.GenernateSequenceNo(((int)SysSequenceEnum.InvoiceId).ToString(), "").ToString();
            }
        }


        /// <summary>
        /// 获得发票类型最大发票号
        /// </summary>
        /// <param name="invoiceType">发票类型</param>
        /// <returns>当前发票类型最大发票号</returns>
        private string GetPersonMaxInvoNo(EnumGblInvType invoiceType)
        {
            return CommonServices.GetPersonMaxInvoNo(invoiceType,_invoiceTypeInit,UserProfiles.UserID);
        }

        /// <summary>
        /// 计算下张发票号
        /// </summary>
        /// <returns></returns>
        public string CalculateNextInvoNo()
        {
            // Splits off a two-character prefix and increments the digits, left-padding with zeros
            // to the old width. Example: "AB0099" gives prefix "AB" and 99+1=100, padded to
            // "0100", producing "AB0100". "AB9999" becomes "AB10000", because padding never trims.
            // Returns null for numbers that are too short and "" for a non-numeric tail.
            if (InvoiceType == EnumGblInvType.comm) return string.Empty;
            if (!CheckInvoNoLength(_currentInvoInfo.CurrInvoNo))
                return null;
            string invoString = _currentInvoInfo.CurrInvoNo.Substring(0, 2);
            string invoValue = _currentInvoInfo.CurrInvoNo.Substring(2);
            if (!invoValue.IsNumeric())
                return string.Empty;
            int length = invoValue.Length;
            Int64 invoValueInt64 = Convert.ToInt64(invoValue);
            invoValueInt64 = invoValueInt64 + 1;
            string zeroString = invoValueInt64.ToString();
            int zeroStringLength = zeroString.Length;
            for (int i = 0; i < (length - zeroStringLength); i++)
                zeroString = "0" + zeroString;
            _manualInvoNo = string.Empty;
            _currentInvoInfo.CurrInvoNo = invoString + zeroString;
            CurrInvoInfo currInvoInfo = _currentInvoInfo;
            CurrentInvoInfo = null;
            CurrentInvoInfo = currInvoInfo;
            return _currentInvoInfo.CurrInvoNo;
        }

        /// <summary>
        /// 检查发票长度
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoLength(string invoNo)
        {
            // Requires more than two characters: the two-character prefix plus at least one digit.
            if (_currentInvoInfo.CurrInvoNo == null || _currentInvoInfo.CurrInvoNo.Length <= 2)
            {
                MsgError = "发票号码输入有误（必须是大于两位），请重新输入！";
                return false;
            }
            MsgError = string.Empty;
            return true;
        }

        /// <summary>
        /// 发票号保存到配置文件
        /// </summary>
        private void SaveInvoNo()
        {
            if (InvoiceType == EnumGblInvType.comm) return;
            //如果是"X"作为门诊结算的现金的发票号，则不保存
            if (_currentInvoInfo.CurrInvoNo.StartsWith("X") && (_currentInvoInfo.CurrInvoNo.Substring(2, 1).IsChar()))
                return;
            //改变字段中的值
            ConfigurationList<CurrInvoInfo> list = ConfigManager<CurrInvoInfo>.GetList("GLOBAL.CurrInvoInfo") ?? new ConfigurationList<CurrInvoInfo>();
            list[InvoiceType.ToString()].CurrInvoNo = _currentInvoInfo.CurrInvoNo;
            list[InvoiceType.ToString()].Name = _currentInvoInfo.Name;
            ConfigManager<CurrInvoInfo>.SaveList("GLOBAL.CurrInvoInfo", list);
        }

        /// <summary>
        /// 检查发票号开头
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoTitle(string invoNo)
        {
            // The first two characters must pass IsChar and the remainder must be numeric, e.g.
            // "AB0123".
            if (!invoNo.Substring(0, 2).IsChar() || !invoNo.Substring(2).IsNumeric())
            {
                MsgError = "发票号码输入有误，请将发票号码前面的英文字母和数字一起输入！";
                return false;
            }
            MsgError = string.Empty;
            return true;
        }


        /// <summary>
        /// 检查是否在发票领用表中存在
        /// </summary>
        /// <param name="invoNo">发票号</param>
        /// <returns>结果</returns>
        private bool CheckInvoNoInInvoiceSetting(string invoNo)
        {
            // Registration invoices skip the range check unless they are issued per person.
            if (_invoiceTypeInit == EnumGblInvType.seezOutPatient && !Convert.ToBoolean(Utils.GetSystemSetting("IsRegInvoiceForPerson"))) return true;
            // Reads the ranges that are not ended for this type and the current name, which is the
            // user code in per-person mode. A number matches a range when its prefix equals the
            // range's prefix case-insensitively, its value lies between start and end inclusive,
            // and its digit count equals the start's. Example: against AB0001–AB0500, "ab0100"
            // matches but "AB100" fails the digit count.
            List<GblInvReg> list = DBClientService.GetList<GblInvReg>("InvType = @0 && Name = @1 && !IsEnd ", new object[] { ((int)InvoiceType).ToString(), _currentInvoInfo.Name });
            List<GblInvReg> lstInv = list.ToList();
            string invoNoString = _currentInvoInfo.CurrInvoNo.Substring(0, 2).ToLower();
            //判断发票号数字部分是否为数字
            if (!(_currentInvoInfo.CurrInvoNo.Substring(2).IsNumeric())) return false;
            long invoiceNoValue = Convert.ToInt64(_currentInvoInfo.CurrInvoNo.Substring(2));
            foreach (var item in lstInv)
            {
                if (item.StartInvoNo.Substring(0, 2).ToLower() == invoNoString 
                    && Convert.ToInt64(item.StartInvoNo.Substring(2)) <= invoiceNoValue
                    && Convert.ToInt64(item.EndInvoNo.Substring(2)) >= invoiceNoValue
                    && item.StartInvoNo.Substring(2).Length==_currentInvoInfo.CurrInvoNo.Substring(2).Length
                    )
                {
                    MsgError = string.Empty;
                    return true;
                }
            }
            MsgError = "当前要打印的发票号不属于当前收费窗口的发票有效范围内！";
            return false;
        }

        /// <summary>
        /// 检查发票号是否使用
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoHasBeenUse(string invoNo)
        {
            // ErrorCode 0 means the number is unused, so the method returns false. Any other code
            // returns true and carries the server's message.
            ReturnValue rtnDt = AlneDor.Config.Service.OuPatient.CheckInvoNoHasBeenUse(InvoiceType, invoNo);
            if (rtnDt.ErrorCode == 0)
            {
                MsgError = string.Empty;
                return false;
            }
            MsgError = rtnDt.ErrorMsg;
            return true;
        }

        /// <summary>
        /// 发票号值
        /// </summary>
        public CurrInvoInfo CurrentInvoInfo
        {
            get
            {
                return _currentInvoInfo;
            }
            set
            {
                SetProperty(ref _currentInvoInfo, value);
            }
        }

        public EnumGblInvType InvoiceType
        {
            get
            {
                return _invoiceType;
            }
            set
            {
                // Both fields always change together; nothing in this view model assigns
                // _invoiceType alone.
                _invoiceType = _invoiceTypeInit = value;
            }
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string MsgError 
        {
            get
            {
                return _msgError;
            }
            set
            {
                SetProperty(ref _msgError, value);
            }
        }

    }
}
