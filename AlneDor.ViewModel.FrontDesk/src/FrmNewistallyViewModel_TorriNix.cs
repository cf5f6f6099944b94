/*
 * Lists charge invoices for the current location between a start and an end date, optionally only
 * settled ones, and lets the user settle the selected row's invoice. Loading resets the conditions
 * from a server time read once when the view model is created, and unloading clears the list, the
 * selection and the conditions. Searching validates the dates and runs the service query on a
 * delegate thread, toggling IsLoading around it. Settling checks module access, a selection and a
 * confirmation before updating the invoice and querying again. It also listens for pay-way
 * messages from the charge invoice view model and keeps copies of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    ///
    /// 摘要：最近结账管理视图模型
    ///
    public class FrmNewistallyViewModel_TorriNix : ViewModelBase
    {
        #region 公共属性及相应的字段

      
        /// <summary>
        /// 欠费及所有患者清单
        /// </summary>
        public List<uspHisOuPatientQry> ArrearagePatientList
        {
            get { return _arrearagePatientList; }
            set { SetProperty(ref _arrearagePatientList, value); }
        }
        /// <summary>
        /// 开始时间，结束时间
        /// </summary>
        public PMArrearageInvoice ArrearageInvoiceInfo
        {
            get { return _arrearageInvoiceInfo; }
            set { SetProperty(ref _arrearageInvoiceInfo, value); }
        }
        /// <summary>
        /// 当前选择的客人
        /// </summary>
        public uspHisOuPatientQry CurrArrearagePatient
        {
            get { return _currArrearagePatient; }
            set { SetProperty(ref _currArrearagePatient, value); }
        }

        /// <summary>
        /// 结账单查询条件(已结账)
        /// </summary>
        public bool IsCheckedtally
        {
            get { return _isCheckedtally; }
            set { SetProperty(ref _isCheckedtally, value); }
        }

        /// <summary>
        /// Decides the start date a reset uses: true starts at the stored server time, false at
        /// DateTime.MinValue so all earlier dates are included.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set {SetProperty(ref _isChecked, value); }
        }
        /// <summary>
        /// 服务器当前时间,
        /// </summary>
        private DateTime _serverNowTime = Service.DBClientService.GetServerTime();
        /// <summary>
        /// 欠费及所有患者清单
        /// </summary>
        private List<uspHisOuPatientQry> _arrearagePatientList;
        /// <summary>
        /// 订阅该ViewModel中发生的事件
        /// </summary>
        private IEventAggregator _selfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmArrearageManageViewModel));
        /// <summary>
        /// 开始时间，结束时间
        /// </summary>
        private PMArrearageInvoice _arrearageInvoiceInfo = new PMArrearageInvoice();
        /// <summary>
        /// 当前选择的客人
        /// </summary>
        private uspHisOuPatientQry _currArrearagePatient;
        /// <summary>
        /// 把已结账单查询条件
        /// </summary>
        private bool _isCheckedtally;

        private bool _isChecked;

        System.Windows.Visibility _isLoading = Visibility.Collapsed;
        /// <summary>
        /// 是否正查询
        /// </summary>
        public System.Windows.Visibility IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion

        #region 构造函数    

        public FrmNewistallyViewModel_TorriNix()
        {
            this.InitializationCommand();
            this.SubscribeInit();
        }
        #endregion

        #region 命令

        #region Loaded
        /// <summary>
        /// 窗体加载完成
        /// </summary>
        public ICommand FrmTorriNixNewistallyLoadedCommand { get; private set; }
        /// <summary>
        /// 窗口释放
        /// </summary>
        public ICommand FrmTorriNixNewistallyUnLoadedCommand { get; private set; }
        /// <summary>
        /// 重置条件
        /// </summary>
        public ICommand BtnResetConditionClickCommand { get; private set; }   
        /// <summary>
        /// 结账
        /// </summary>
        public ICommand BtnSquareAccountsClickCommand { get; private set; }
        #endregion
        #endregion

        #region 命令绑定的方法
        /// <summary>
        /// 窗体加载完成时执行的方法
        /// </summary>
        private void FrmTorriNixNewistallyLoadedExecute()
        {
            // Loading only resets the conditions; no query runs until the search command.
            this.BtnResetConditionClickExecute();
        }
        /// <summary>
        /// 窗口释放执行的方法
        /// </summary>
        private void FrmTorriNixNewistallyUnLoadedExecute()
        {
            // Clears everything bound, so a reopened view starts empty until it is loaded again.
            this.ArrearagePatientList = null;
            this.ArrearageInvoiceInfo = new PMArrearageInvoice();
            this.CurrArrearagePatient = null;
        }

        /// <summary>
        /// 点击查询病人信息
        /// </summary>
        public void BtnSearchPatientClickExecute()
        {

            // An invalid range is reported and then fully reset, which also clears IsCheckedtally
            // and the patient name.
            if (ArrearageInvoiceInfo.StartTime > ArrearageInvoiceInfo.EndTime)
            {
                FrmMessageRemind.Show("开始日期不能大于结束日期！");
                this.BtnResetConditionClickExecute();
            }
            else{
                   // Runs the query on a thread-pool delegate so the UI stays responsive.
                   // Exceptions from the service are observed through EndInvoke in the callback.
                   Action async = GetChargeInvoiceOfTally;
                async.BeginInvoke(ar =>
                {
                    try
                    {
                        async.EndInvoke(ar);
                    }
                    catch (Exception Error)
                    {
                        // The loading flag is cleared here because GetChargeInvoiceOfTally does
                        // not reach its own reset when the service throws; the error box goes
                        // through the UI dispatcher since this callback runs off the UI thread.
                        IsLoading = Visibility.Collapsed;
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            AlneDor.Client.Base.BaseForm.FrmShowError.Show(Error.Message)));
                    }
                }, async);
            }
        }
        private void GetChargeInvoiceOfTally()
        {
            // Set from the background thread, as are the result list and the flag at the end.
            IsLoading = Visibility.Visible;
            PMArrearageInvoice model = new PMArrearageInvoice();
            // model now refers to the bound ArrearageInvoiceInfo itself, so the LocationId written
            // next is stored on that shared object and the new instance above is discarded.
            model = ArrearageInvoiceInfo;
            model.LocationId = UserProfiles.LocationID;
            // Without CanSeeIllness, rows flagged IsHideIllness are removed from the result.
            if ( Global.CanSeeIllness)
            {
                this.ArrearagePatientList = Service.OuCharge.GetChargeInvoiceOftally(model, IsCheckedtally);
            }
            else
            {
                 this.ArrearagePatientList = Service.OuCharge.GetChargeInvoiceOftally(model, IsCheckedtally).Where(t=>!t.IsHideIllness).ToList();
            }
            IsLoading = Visibility.Collapsed;
        }
        /// <summary>
        /// 执行重置条件执行方法
        /// </summary>
        private void BtnResetConditionClickExecute()
        {
            PMArrearageInvoice arrearageInvoiceInfo = new PMArrearageInvoice();
            arrearageInvoiceInfo.PatientName = string.Empty;
            // Example: IsChecked true gives a range from the stored server time to that same time;
            // false gives DateTime.MinValue up to it.
            if (IsChecked)
            {
                arrearageInvoiceInfo.StartTime = _serverNowTime;
            }
            else
            {
                arrearageInvoiceInfo.StartTime = DateTime.MinValue;
            }
            arrearageInvoiceInfo.EndTime = _serverNowTime;
            this.IsCheckedtally = false;
            this.ArrearageInvoiceInfo = arrearageInvoiceInfo;
        }

        /// <summary>
        /// 存债结账执行方法
        /// </summary>
        private void BtnSquareAccountsClickExecute()
        {
            // Access is checked against the module names before anything else; a refusal returns
            // here without a message of its own.
            bool bl = IsCanAccessThisModule("前台咨询", "记账管理", "打开");
            if (!bl)
            {
                return;
            }
            if (CurrArrearagePatient == null)
            {
                FrmMessageRemind.Show("请先选择客人！");
                return;
            }
            // Anything but an explicit true from the dialog, including null, cancels the
            // settlement.
            if (FrmMessageBox.ShowDialog(string.Format("你确定对【{0}】结账？", CurrArrearagePatient.PatientName), "系统提示") != true)
            {
                return;
            }
            BillingSuccess();
        }

        /// <summary>
        /// 结账成功，执行的方法
        /// </summary>
        private void BillingSuccess( )
        {
            try
            {
                // A false result shows nothing and skips the refresh; on success the list is
                // queried again synchronously on the calling thread, unlike the search path.
                bool result = Service.OuCharge.UpdateOuInvoice(CurrArrearagePatient.InvoceID, UserProfiles.UserID);
                if (result)
                {
                    FrmMessageRemind.Show("结账成功！");
                    GetChargeInvoiceOfTally();//刷新存债
                }
            }
            catch (Exception Error)
            {
                AlneDor.Client.Base.BaseForm.FrmShowError.Show(Error.Message);
            }
        }

        #endregion

        #region 构造函数调用方法
        /// <summary>
        /// 初始化所有命令集合
        /// </summary>
        private void InitializationCommand()
        {
            #region Loaded
            this.FrmTorriNixNewistallyLoadedCommand = new ViewModelCommand((parameter) =>
            {
                this.FrmTorriNixNewistallyLoadedExecute();
            });
            this.FrmTorriNixNewistallyUnLoadedCommand = new ViewModelCommand((parameter) =>
            {
                this.FrmTorriNixNewistallyUnLoadedExecute();
            });
            this.SearchCommand = new ViewModelCommand((parameter) =>
            {
                this.BtnSearchPatientClickExecute();
            });
            this.BtnResetConditionClickCommand = new ViewModelCommand((parameter) =>
            {
                this.BtnResetConditionClickExecute();
            });
            this.BtnSquareAccountsClickCommand = new ViewModelCommand((parameter) =>
            {
                this.BtnSquareAccountsClickExecute();
            });
            #endregion
        }
        /// <summary>
        /// 订阅各种事件
        /// </summary>
        private void SubscribeInit()
        {
            // Subscribes on the aggregator keyed by FrmVeldaLixChargeInvoViewModel, so messages
            // published there reach this instance.
            IEventAggregator selfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmVeldaLixChargeInvoViewModel));           
            // Each message overwrites the stored pair with DeepClone copies of its key and its
            // value.
            selfEventAggregator.Subscribe<KeyValuePair<uspPayWayQry, List<OuInvoicePay>>>(this, (ouInvoicePayList) =>
            {
                //该列表表示结账汇总的所包含的明细列表
                _uspPayWayInfo = ouInvoicePayList.Key.DeepClone() as uspPayWayQry;
                _ouInvoicePayList = ouInvoicePayList.Value.DeepClone() as List<OuInvoicePay>;
            }
            );
        }
        private uspPayWayQry _uspPayWayInfo;
        private List<OuInvoicePay> _ouInvoicePayList;
        #endregion
    }
}
