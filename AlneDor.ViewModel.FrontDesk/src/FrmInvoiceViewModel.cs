/*
 * Backs a dialog where the current invoice number is shown and confirmed, and hands out invoice
 * numbers on request to the cashier, arrearage and document-query view models through their event
 * aggregators. When the system setting IsSetInvoiceNum parses as true, numbers come either from a
 * per-user maximum fetched through CommonServices or from the local GLOBAL.CurrInvoInfo
 * configuration list keyed by invoice type. They are advanced by incrementing the digits after a
 * two-character prefix and written back to that list. Otherwise every request gets a generated
 * sequence number instead. The OK command runs a chain of checks, each writing MsgError, then
 * stores, saves and publishes the accepted number. All paths read and mutate the single shared
 * _currentInvoInfo object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 录入发票号逻辑处理层
    /// </summary>
    public class FrmInvoiceViewModel : ViewModelBase
    {
        #region 声明

        //发票号类型
        private GblInvTypeEnum _invoiceType;
        //发票号类型
        private GblInvTypeEnum _invoiceTypeInit;
        //提示消息
        private string _msgError;        
        /// <summary>
        /// Aggregator belonging to this view model's own type; the OK command publishes the
        /// accepted invoice number on it.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmInvoiceViewModel));
        //当前发票号
        private CurrInvoInfo _currentInvoInfo = new CurrInvoInfo();
        //当前输入的发票号
        private string _manualInvoNo = string.Empty;
      
        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmInvoiceViewModel()
        {
            // Init runs first so InvoiceType is Fee and the commands exist before any subscription
            // handler can fire.
            Init();
            SubscribeInit();
        }

        #endregion

        #region 命令定义

        #region 窗口显示及关闭

        /// <summary>
        /// 窗体UserControl加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
       
        /// <summary>
        /// 确定按钮Click事件命令
        /// </summary>
        public ICommand ButtonOkClickCommand { get; private set; }       
       
        #endregion

        #endregion

        #region 命令执行过程

        #region 窗口显示及关闭
        /// <summary>
        /// 窗体UserControl加载命令执行过程
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Refreshes CurrentInvoInfo so the form shows the number; the returned string is not
            // needed here.
            GetInvoiceNoFromConfigFile();             
        }
       
        /// <summary>
        /// 确定按钮Click事件命令执行过程
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonOkClickExecute(object parameter)
        {
            // The || chain stops at the first failing check, so MsgError holds that check's
            // message; running the length check first also keeps the Substring calls in the later
            // checks from running on numbers of two characters or fewer. CheckInvoNoHasBeenUse
            // returns true when the number is taken, hence no negation.
            if (!CheckInvoNoLength(_currentInvoInfo.CurrInvoNo) || !CheckInvoNoTitle(_currentInvoInfo.CurrInvoNo) ||                
                !CheckInvoNoInInvoiceSetting(_currentInvoInfo.CurrInvoNo) || CheckInvoNoHasBeenUse(_currentInvoInfo.CurrInvoNo))
            {
               // MsgError was set by the check that failed.
               FrmMessageRemind.Show(MsgError);
                return;
            }

            // Remembered so the per-user branch of GetInvoiceNoFromConfigFile keeps this typed
            // number instead of fetching the user's maximum again; CalculateNextInvoNo clears it.
            _manualInvoNo = _currentInvoInfo.CurrInvoNo;

            //将现在的发票号储存
            SaveInvoNo();

            // Subscribers to this view model's aggregator receive the confirmed number as a
            // string.
            SelfEventAggregator.Publish<string>(_currentInvoInfo.CurrInvoNo);

            //关闭录入发票号的窗口
            if (parameter is System.Windows.Window)
                (parameter as System.Windows.Window).Close();
        }
        #endregion

        #endregion

        #region 其他方法
        /// <summary>
        /// 初始化方法
        /// </summary>
        private void Init()
        {
            // Setting the property also fills _invoiceTypeInit, which the RegFee checks read.
            InvoiceType = GblInvTypeEnum.Fee;
            #region 绑定command和execute
            // Command wrappers delegating to the private execute methods.
            UserControlLoadedCommand = new ViewModelCommand(
                 (object parameter) =>
                 { UserControlLoadedExecute(parameter); });
              
            ButtonOkClickCommand = new ViewModelCommand(
                (object parameter) =>
                { ButtonOkClickExecute(parameter); });
            #endregion
        }

        /// <summary>
        /// 初始化订阅事件
        /// </summary>
        private void SubscribeInit()
        {
            #region 收费相关订阅
            // Handlers below return a string to the cashier view model that published the request;
            // the request value et is not read by the first two.
            IEventAggregator cashierEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmCashierViewModel));
            //订阅取得发票号命令
            cashierEventAggregator.Subscribe<GblInvTypeEnum, string>(this, (et) =>
            {
                bool isSetInvoiceNum = false; ;
                // A missing or unparseable setting leaves the flag false, falling through to the
                // generated sequence number.
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out isSetInvoiceNum);
                if (isSetInvoiceNum)//如果设置手动保存发票号
                {
                    // Advances the current number by one, e.g. AB000099 becomes AB000100; the
                    // result may be null or empty when the current number is unusable.
                    string maxInvoNo = CalculateNextInvoNo();
                    // Persists the advanced number so the next request and the next session
                    // continue from it.
                    SaveInvoNo();
                    return maxInvoNo;
                }
                else
                    return CommonServices.GenernateSequenceNo(14.ToString(), "").ToString();
            });
            //订阅始发票号改变命令
            cashierEventAggregator.Subscribe<KeyValuePair<int, GblInvTypeEnum>, string>(this,
                (et) =>
                {
                    // Reloads from configuration or the user's maximum when the cashier reports
                    // that the starting invoice number changed.
                    return GetInvoiceNoFromConfigFile();                    
                });
            //订阅打印发票是否成功
            cashierEventAggregator.Subscribe<KeyValuePair<string, GblInvTypeEnum>, string>(this,
                (et) =>
                {
                    // When the printed number differs from the one held here, the local state is
                    // reloaded and the fresh number returned; a match returns an empty string.
                    if (et.Key.Trim() != _currentInvoInfo.CurrInvoNo.Trim())
                    {
                        return GetInvoiceNoFromConfigFile();
                    }
                    return string.Empty;
                });                       
            #endregion

            #region 欠款相关订阅
            // Same request-and-advance logic as the cashier handler, for the arrearage view model.
            IEventAggregator arrearageManageEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmArrearageManageViewModel));
            //订阅取得发票号命令
            arrearageManageEventAggregator.Subscribe<GblInvTypeEnum, string>(this, (et) =>
            {
                bool isSetInvoiceNum = false;
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out isSetInvoiceNum);
                if (isSetInvoiceNum)//如果设置手动保存发票号
                {
                    string maxInvoNo = CalculateNextInvoNo();
                    SaveInvoNo();
                    return maxInvoNo;
                }
                else
                    return CommonServices.GenernateSequenceNo(14.ToString(), "").ToString();

            });   
            #endregion

            #region 病历发票相关订阅
            // Same request-and-advance logic, for the document-query view model.
            IEventAggregator docQueryEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmDocumentQueryViewModel));
            //订阅取得发票号命令
            docQueryEventAggregator.Subscribe<GblInvTypeEnum, string>(this, (et) =>
            {
                bool isSetInvoiceNum = false;
                bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out isSetInvoiceNum);
                if (isSetInvoiceNum)//如果设置手动保存发票号
                {
                    string maxInvoNo = CalculateNextInvoNo();
                    SaveInvoNo();
                    return maxInvoNo;
                }
                else
                    return CommonServices.GenernateSequenceNo(14.ToString(), "").ToString();

            });   
            #endregion
        }
        
        /// <summary>
        /// 取得发票号
        /// </summary>
        /// <returns></returns>
        public string GetInvoiceNoFromConfigFile()
        {            
            // Without manual numbering the method skips all local state and returns a generated
            // sequence number.
            bool isSetInvoiceNum = false;
            bool.TryParse(Utils.GetSystemSetting("IsSetInvoiceNum"), out isSetInvoiceNum);
            if (isSetInvoiceNum)//如果设置手动保存发票号
            {
                 // Convert.ToBoolean yields false for a null setting but throws for text that is
                 // not a boolean.
                 bool isInvoiceForPerson = Convert.ToBoolean(Utils.ReadLocalRegitFile("IsInvoiceForPerson"));//是否本地设置为按个人取得
                 bool isReqInvoiceForPerson = Convert.ToBoolean(Utils.GetSystemSetting("IsRegInvoiceForPerson"));//挂号是否按个人取得发票号
                 // UnKnown marks receipt types that need no invoice number.
                 if (InvoiceType == GblInvTypeEnum.UnKnown)
                     return string.Empty; //收据类型为无须计算发票号时退出此方法赋空值

                // Per-user numbering applies when the local registry value asks for it, or for
                // registration fees when IsRegInvoiceForPerson is set.
                if (isInvoiceForPerson || (_invoiceTypeInit == GblInvTypeEnum.RegFee && isReqInvoiceForPerson))
                {
                    _currentInvoInfo.Name = UserProfiles.UserCode;//取得个人编码

                    bool isInOuSameCurrInvo = Convert.ToBoolean(Utils.GetSystemSetting("IsInOuSameCurrInvo"));//门诊和住院预交金发票号是否在一起发放
                   
                    // A fresh number is fetched when none is held, when the held one lies outside
                    // the user's active ranges, or when no manual number exists and outpatient and
                    // inpatient deposits share one sequence. The null and blank tests come first
                    // so the range check never sees a null number.
                    if (_currentInvoInfo.CurrInvoNo == null || _currentInvoInfo.CurrInvoNo.Trim() == string.Empty ||
                        !CheckInvoNoInInvoiceSetting(_currentInvoInfo.CurrInvoNo) || (_manualInvoNo.Trim() == string.Empty && isInOuSameCurrInvo))
                    {
                        // An empty result leaves the current number unchanged.
                        string maxInvoNo = GetPersonMaxInvoNo(InvoiceType);
                        if (maxInvoNo.Trim() != string.Empty)
                        {
                            _currentInvoInfo.CurrInvoNo = maxInvoNo;
                            // Moves past the fetched maximum, so the held number becomes maximum
                            // plus one; this also clears _manualInvoNo.
                            CalculateNextInvoNo();
                        }
                    }
                    else if (_manualInvoNo.Trim() != string.Empty)
                    {
                        // Keeps the number the user confirmed with OK.
                        _currentInvoInfo.CurrInvoNo = _manualInvoNo;                        
                    }
                }
                else
                {
                    //发票号配置文件中取得发票号
                    ConfigurationList<CurrInvoInfo> currInvoList = ConfigManager<CurrInvoInfo>.GetList("GLOBAL.CurrInvoInfo");
                    // No configuration list means no stored number, so an empty string is
                    // returned.
                    if (currInvoList == null)//如果配置文件不存在，则开放输入自动（动态）发票号
                    {
                        return string.Empty;
                    }
                    // The list entry is looked up by the enum name of InvoiceType, e.g. "Fee".
                    _currentInvoInfo.Key = currInvoList[InvoiceType.ToString()].Key;
                    _currentInvoInfo.CurrInvoNo = currInvoList[InvoiceType.ToString()].CurrInvoNo;
                    _currentInvoInfo.Name = currInvoList[InvoiceType.ToString()].Name;
                }

                // Assigning null and then the same instance makes the property change value twice,
                // so a SetProperty that compares references records a change and bound controls
                // re-read the fields changed in place.
                CurrInvoInfo tempCurrentInvoInfo = _currentInvoInfo;
                CurrentInvoInfo = null;
                CurrentInvoInfo = tempCurrentInvoInfo;

                return _currentInvoInfo.CurrInvoNo;
            }
            else//未设置手动保存发票号时，自动生成发票号
            {
                return CommonServices.GenernateSequenceNo(14.ToString(), "").ToString();
            }
        }

        /// <summary>
        /// 指定的发票号是否在发票使用设置窗口指定的发票范围内
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoInInvoiceSetting(string invoNo)
        {
            // Registration fees that are not numbered per user skip the range check entirely and
            // leave MsgError untouched.
            if (_invoiceTypeInit == GblInvTypeEnum.RegFee && !Convert.ToBoolean(Utils.GetSystemSetting("IsRegInvoiceForPerson")))//挂号按个人取发票号
            {
                return true;
            }
            else
            {
                // Loads the active (not ended) invoice ranges for this invoice type and the user
                // name held in _currentInvoInfo.
                List<GblInvReg> listInvoRegs = DBClientService.GetList<GblInvReg>("InvType = @0 && Name = @1 && !IsEnd ", new object[] { 
                     ((int)InvoiceType).ToString(), _currentInvoInfo.Name }); //取得当前收费窗口使用的正在使用的发票设置信息
                List<GblInvReg> listInvoRegsTemp = listInvoRegs.ToList();

                //将发票号进行分段
                string currInvoPrevFix = _currentInvoInfo.CurrInvoNo.Substring(0, 2).ToLower();
                // Like the loop below, this reads the number held in _currentInvoInfo, not the
                // invoNo argument.
                if (!AlneDor.Utilities.Common.IsNumeric(_currentInvoInfo.CurrInvoNo.Substring(2)))
                {
                    return false;
                }
                long currInvoNo = Convert.ToInt64(_currentInvoInfo.CurrInvoNo.Substring(2));

                foreach (GblInvReg lrs in listInvoRegsTemp)
                {
                    // A range matches when the prefix agrees ignoring case, the digits lie between
                    // start and end inclusive, and the digit counts are equal. E.g. range AB000100
                    // to AB000199 accepts ab000150, but rejects AB150 because 3 digits differ from
                    // 6.
                    if (lrs.StartInvoNo.Substring(0, 2).ToLower() == currInvoPrevFix && Convert.ToInt64(lrs.StartInvoNo.Substring(2)) <= currInvoNo
                        && Convert.ToInt64(lrs.EndInvoNo.Substring(2)) >= currInvoNo && lrs.StartInvoNo.Substring(2).Length == _currentInvoInfo.CurrInvoNo.Substring(2).Length)
                    {
                        MsgError = string.Empty;
                        return true;
                    }
                }

                // Reached when the user has no active range containing the number, including when
                // the query returns no rows.
                MsgError = "当前要打印的发票号不属于当前收费窗口的发票有效范围内！";
                return false;
            }
        }

        /// <summary>
        /// 按个人发票号设置取得发票号
        /// </summary>
        /// <param name="invoiceType"></param>
        /// <returns></returns>
        private string GetPersonMaxInvoNo(GblInvTypeEnum invoiceType)
        {
            // Fetches the user's maximum invoice number for this type, passing _invoiceTypeInit
            // and the user ID.
            return CommonServices.GetPersonMaxInvoNo(invoiceType, _invoiceTypeInit, UserProfiles.UserID);
        }
                
        /// <summary>
        /// 计算下一个发票号
        /// </summary>
        public string CalculateNextInvoNo()
        {
            // Same UnKnown exit as GetInvoiceNoFromConfigFile.
            if (InvoiceType == GblInvTypeEnum.UnKnown)
                return string.Empty; //收据类型为无须计算发票号时退出此方法赋空值
            //检验发票号是否为大于两位数的发票号
            if (!CheckInvoNoLength(_currentInvoInfo.CurrInvoNo))
                return null;

            // The prefix keeps its original case here, unlike the range check.
            string currInvoPrevFix = _currentInvoInfo.CurrInvoNo.Substring(0, 2);//取得发票号前两位
            string currInvoNoNumber = _currentInvoInfo.CurrInvoNo.Substring(2);//取得发票号的数字部分

            if (!AlneDor.Utilities.Common.IsNumeric(currInvoNoNumber))
            {
                return string.Empty;
            }

            // Digit count is kept so leading zeros can be restored after incrementing.
            int numberLength = currInvoNoNumber.Length;
            Int64 currInvoNoNumberInt64 = Convert.ToInt64(currInvoNoNumber);
            // E.g. "000099" parses to 99 and becomes 100.
            currInvoNoNumberInt64++;

            string currInvoNoNumberNew = currInvoNoNumberInt64.ToString();//生成新的发票号码
            int newNumberLength = currInvoNoNumberNew.Length;

            //使新发票号码和现在的发票号码位数一样
            for (int i = 0; i < numberLength - newNumberLength; i++)
            {
                // Left-pads with zeros: "100" gains three zeros to become "000100". When the
                // increment adds a digit, e.g. 99 to 100 from "99", no padding happens and the
                // number grows longer.
                currInvoNoNumberNew = string.Format("0{0}", currInvoNoNumberNew);
            }
          
            //改变住院预交金的限制
            _manualInvoNo = string.Empty;//OK按钮的时候赋初始化赋值

            // Writing the number changes the shared state, so the refresh below is needed for
            // bindings.
            _currentInvoInfo.CurrInvoNo = currInvoPrevFix + currInvoNoNumberNew;

            CurrInvoInfo tempCurrentInvoInfo = _currentInvoInfo;
            CurrentInvoInfo = null;
            CurrentInvoInfo = tempCurrentInvoInfo;

            return _currentInvoInfo.CurrInvoNo;
        }

        /// <summary>
        /// 验证输入发票号长度是否合法
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoLength(string invoNo)
        {
            // Tests the number held in _currentInvoInfo, not the invoNo argument; null and strings
            // of up to two characters fail because a prefix plus at least one digit is required.
            if (_currentInvoInfo.CurrInvoNo == null || _currentInvoInfo.CurrInvoNo.Length <= 2)
            {
                MsgError = "发票号码输入有误（必须是大于两位），请重新输入！";
                return false;
            }
            MsgError = string.Empty;
            return true;
        }

        /// <summary>
        /// 保存发票号
        /// </summary>
        private void SaveInvoNo()
        {
            // Null also covers the case where CalculateNextInvoNo rejected the number as too
            // short.
            if (InvoiceType == GblInvTypeEnum.UnKnown || _currentInvoInfo.CurrInvoNo == null)
                return;//无需计算发票号的类型

            // Numbers starting with X whose third character passes IsChar are not stored locally.
            if (_currentInvoInfo.CurrInvoNo.StartsWith("X") && AlneDor.Utilities.Common.IsChar(_currentInvoInfo.CurrInvoNo.Substring(2, 1)))
                return; //以X开头的发票号不存本地

            //发票号配置文件中取得发票号
            ConfigurationList<CurrInvoInfo> currInvoList = ConfigManager<CurrInvoInfo>.GetList("GLOBAL.CurrInvoInfo");
            // Only types that already have an entry in the configuration list are saved; no entry
            // is created.
            if (currInvoList == null || currInvoList[InvoiceType.ToString()] == null)
                return;

            // Only the number and the name are copied back; the entry's Key is left as it was.
            currInvoList[InvoiceType.ToString()].CurrInvoNo = _currentInvoInfo.CurrInvoNo;
            currInvoList[InvoiceType.ToString()].Name = _currentInvoInfo.Name;

            // Writes the whole list back under the same key that the read paths use.
            ConfigManager<CurrInvoInfo>.SaveList("GLOBAL.CurrInvoInfo", currInvoList);
        }

        /// <summary>
        /// 验证发票号
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoTitle(string invoNo)
        {
            #region 判断发票号是否符合规则
                // The first two characters must pass IsChar and the rest must be numeric, e.g.
                // AB000150 passes and 12000150 fails; the earlier length check guarantees at least
                // three characters.
                if (!AlneDor.Utilities.Common.IsChar(invoNo.Substring(0, 2)) || !AlneDor.Utilities.Common.IsNumeric(invoNo.Substring(2)))
                {
                    MsgError = "发票号码输入有误，请将发票号码前面的英文字母和数字一起输入！";
                    return false;
                }
            #endregion
           
            MsgError = string.Empty;
            return true;
        }

        /// <summary>
        /// 验证指定的发票号在发票表中有没有被使用过
        /// </summary>
        /// <param name="invoNo"></param>
        /// <returns></returns>
        private bool CheckInvoNoHasBeenUse(string invoNo)
        {
            // A nonzero ErrorCode from the lookup counts as already used, and its message becomes
            // the user-facing error.
            ReturnValue rs = OuPatient.CheckInvoNoHasBeenUse(InvoiceType, invoNo);
            if (rs.ErrorCode == 0)
            {
                MsgError = string.Empty;
                return false;
            }
               
            MsgError = rs.ErrorMsg;
            return true;
        }
        /// <summary>
        /// 当前发票信息
        /// </summary>
        public CurrInvoInfo CurrentInvoInfo
        {
            get
            {
                return _currentInvoInfo;
            }
            set
            {
                // Goes through SetProperty so bound controls get change notification.
                SetProperty(ref _currentInvoInfo, value);
            }
        }
        /// <summary>
        /// 发票类型
        /// </summary>
        public GblInvTypeEnum InvoiceType
        {
            get
            {
                return _invoiceType;
            }
            set
            {
                // Both fields are assigned only here, so they always hold the same value; this
                // setter raises no change notification.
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
                // Goes through SetProperty so a bound error display updates whenever a check
                // writes its message.
                SetProperty(ref _msgError, value);
            }
        }
        #endregion
    }
}
