/*
 * Lists outpatient invoices kept on account within a date range and lets the user settle a
 * selected one. ResetExecute builds the query criteria held in ArrearageInvoiceInfo. SearchExecute
 * checks the date range and runs DoSearch on a thread-pool thread, and DoSearch fills
 * LstArrearagePatient while toggling IsLoading. Settling re-reads the selected row's invoice,
 * takes it off account, writes it back and reruns the search. Loading the control resets the
 * criteria, unloading clears the list, criteria and selection, and a subscription keeps the latest
 * pay-way and invoice-pay data published on the charge-invoice aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using BaseForm = AlneDor.Client.Base.BaseForm;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 欠费查询
    /// </summary>
    public class FrmNewistallyViewModel : ViewModelBase
    {
        /// <summary>
        /// Aggregator looked up with FrmArrearageManageViewModel as its key, not this class's own
        /// type.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmArrearageManageViewModel));

        /// <summary>
        /// Init runs first, so every command property is set before any subscription handler can
        /// fire.
        /// </summary>
        public FrmNewistallyViewModel()
        {
            Init();
            SubscribeInit();
        }

        #region 事件
        private ICommand userControlLoadedCommand;
        /// <summary>
        /// UserControl加载事件
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            get
            {
                return userControlLoadedCommand;
            }
            private set
            {
                userControlLoadedCommand = value;
            }
        }

        private ICommand userControlUnLoadedCommand;
        /// <summary>
        /// UserControl卸载事件
        /// </summary>
        public ICommand UserControlUnLoadedCommand
        {
            get
            {
                return userControlUnLoadedCommand;
            }
            private set
            {
                userControlUnLoadedCommand = value;
            }
        }

        private ICommand resetCommand;
        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return resetCommand;
            }
            private set
            {
                resetCommand = value;
            }
        }

        private ICommand selectValueClickCommand;
        /// <summary>
        /// 选择预交金
        /// </summary>
        public ICommand SelectValueClickCommand
        {
            get
            {
                return selectValueClickCommand;
            }
            private set
            {
                selectValueClickCommand = value;
            }
        }

        private ICommand displayArrearsInfoCommand;
        /// <summary>
        /// 显示欠费信息
        /// </summary>
        public ICommand DisplayArrearsInfoCommand
        {
            get
            {
                return displayArrearsInfoCommand;
            }
            private set
            {
                displayArrearsInfoCommand = value;
            }
        }

        private ICommand buttonBalanceCancelCommand;
        /// <summary>
        /// 结算/取消
        /// </summary>
        public ICommand ButtonBalanceCancelCommand
        {
            get
            {
                return buttonBalanceCancelCommand;
            }
            private set
            {
                buttonBalanceCancelCommand = value;
            }
        }

        /// <summary>
        /// UserControl加载事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Each time the control loads, the criteria start again from the defaults that
            // ResetExecute picks.
            ResetExecute(null);
        }
        /// <summary>
        /// UserControl卸载事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // Dropping the list, criteria and selection means a reload shows no rows from the
            // previous visit.
            LstArrearagePatient = null;
            ArrearageInvoiceInfo = new PMArrearageInvoice();
            CurrArrearagePatient = null;
        }
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="parameter"></param>
        public void SearchExecute(object parameter)
        {            
             // Equal dates pass this check; a start of the 10th with an end of the 9th shows the
             // message and restores the default criteria instead of searching.
             if (ArrearageInvoiceInfo.StartTime> ArrearageInvoiceInfo.EndTime)
            {
                FrmMessageRemind.Show("开始日期不能大于结束日期！");
                ResetExecute(null);
            }
            else
            {
                // Wrapping DoSearch in a delegate lets BeginInvoke run it off the UI thread; the
                // delegate is also passed as the async state.
                Action DoSearchConsume = DoSearch;
                // The search runs on a thread-pool thread through the delegate's BeginInvoke. The
                // callback calls EndInvoke; on an error it hides the loading indicator and shows
                // the message.
                DoSearchConsume.BeginInvoke(ar =>
                {
                    try
                    {
                        DoSearchConsume.EndInvoke(ar);
                    }
                    catch (Exception ex)
                    {
                        IsLoading = Visibility.Collapsed;
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => BaseForm.FrmShowError.Show(ex.Message)));
                    }
                }, DoSearchConsume);
            }
        }

        private void DoSearch()
        {
            // The indicator is shown before the query and hidden after it; if the query throws,
            // the line that hides it is skipped.
            IsLoading = Visibility.Visible;           
            var tconsumeModel = new PMArrearageInvoice();
            // The variable now refers to the same object as ArrearageInvoiceInfo, so the location
            // id set next is also written into the bound criteria.
            tconsumeModel = ArrearageInvoiceInfo;
            tconsumeModel.LocationId = UserProfiles.LocationID;
            // When Global.CanSeeIllness is false, rows flagged IsHideIllness are dropped from the
            // query result before they reach the list.
            if (Global.CanSeeIllness)
                LstArrearagePatient = OuCharge.GetChargeInvoiceOftally(tconsumeModel, IsCheckedtally);
            else
                LstArrearagePatient = OuCharge.GetChargeInvoiceOftally(tconsumeModel, IsCheckedtally).Where(t => t.IsHideIllness == false).ToList();
            IsLoading = Visibility.Collapsed;
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="parameter"></param>
        private void ResetExecute(object parameter)
        {
            // A fresh criteria object with an empty patient name, so no name filter carries over
            // from the last search.
            PMArrearageInvoice arrearageInvoice = new PMArrearageInvoice();
            arrearageInvoice.PatientName = "";
            // IsChecked picks the default range: true gives today for both ends, false gives a
            // range from the earliest DateTime value up to now.
            if (IsChecked)
            {
                arrearageInvoice.StartTime = DateTime.Now;
                arrearageInvoice.EndTime = DateTime.Now;
            }
            else
            {
                arrearageInvoice.StartTime = DateTime.MinValue;
                arrearageInvoice.EndTime = DateTime.Now;
            }
            // The settled-invoice switch is turned off on every reset.
            IsCheckedtally = false;
            // Replacing the whole object, rather than editing fields of the old one, goes through
            // SetProperty so bound fields pick up the new values.
            ArrearageInvoiceInfo = arrearageInvoice;
            
        }
        ///<summary>
        /// 结账
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonBalanceCancelExecute(object parameter)
        {
            try
            {
                #region 权限
                // Without edit rights on this module the method stops before looking at the
                // selection.
                if (!IsCanAccessThisModule("前台咨询", "记账管理", "编辑"))
                {
                    AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                #endregion

                if (CurrArrearagePatient != null)
                {
                    bool? dr = FrmMessageBox.ShowDialog(string.Format("你确定对【{0}】结账？", CurrArrearagePatient.PatientName), "系统提示");
                    // A null dialog result counts as no, so only an explicit yes settles the
                    // invoice.
                    if (dr.GetValueOrDefault())
                    {
                        // Check time comes from the database server's clock, not the client's.
                        DateTime serverTime = DBClientService.GetServerTime();
                        // The invoice is re-read by the selected row's invoice id instead of being
                        // built from the grid row.
                        OuInvoice ouInvoice = DBClientService.GetModelByID<OuInvoice>(CurrArrearagePatient.InvoceID);
                        ouInvoice.CheckTime = serverTime;
                        // Clearing IsTally takes the invoice off account, and the current user is
                        // recorded as the operator who cancelled it.
                        ouInvoice.IsTally = false;
                        ouInvoice.TallyCancelOperId = UserProfiles.UserID;
                        ouInvoice.Remark = "结账";//结账时，将发票应收全部变成实收
                        ouInvoice.AmountPay = ouInvoice.PaySelf;
                        // If Update returns false, no message is shown and the list is not
                        // refreshed.
                        if (DBClientService.Update(ouInvoice))
                        {
                            FrmMessageRemind.Show("结账成功！");
                            // Called directly here, so the refresh runs on the calling thread with
                            // the current criteria and IsCheckedtally.
                            DoSearch();
                        }
                    }
                }
                else
                    FrmMessageRemind.Show("请先选择病人！");
            }
            catch (Exception ex)
            {
                // Any failure in the permission check, lookup or update ends up here as a message.
                BaseForm.FrmShowError.Show(ex.Message);
            }

        }
        #endregion

        #region 属性
        /// <summary>
        /// Filled only by DoSearch; set to null when the control unloads.
        /// </summary>
        private List<uspHisOuPatientQry> _lstArrearagePatient;
        /// <summary>
        /// 欠费病人
        /// </summary>
        public List<uspHisOuPatientQry>LstArrearagePatient
        {
            get
            {
                return _lstArrearagePatient;
            }
            set
            {
                SetProperty(ref _lstArrearagePatient, value);
            }
        }

        /// <summary>
        /// Query criteria; DoSearch also writes the user's location id into this object.
        /// </summary>
        private PMArrearageInvoice _arrearageInvoiceInfo = new PMArrearageInvoice();
        /// <summary>
        /// 欠费发票查询条件
        /// </summary>
        public PMArrearageInvoice ArrearageInvoiceInfo
        {
            get
            {
                return _arrearageInvoiceInfo;
            }
            set
            {
                SetProperty(ref _arrearageInvoiceInfo, value);
            }
        }

        /// <summary>
        /// Row the settle command acts on; null means nothing is selected and settling only shows a
        /// prompt.
        /// </summary>
        private uspHisOuPatientQry _currArrearagePatient;
        /// <summary>
        /// 当前选择病人
        /// </summary>
        public uspHisOuPatientQry CurrArrearagePatient
        {
            get
            {
                return _currArrearagePatient;
            }
            set
            {
                SetProperty(ref _currArrearagePatient, value);
            }
        }

        /// <summary>
        /// Passed to the query as its second argument and set back to false by every reset.
        /// </summary>
        private bool _isCheckedtally = false;
        /// <summary>
        /// 是否显示已结账
        /// </summary>
        public bool IsCheckedtally
        {
            get
            {
                return _isCheckedtally;
            }
            set
            {
                SetProperty(ref _isCheckedtally, value);
            }
        }
        /// <summary>
        /// Only read by ResetExecute to choose the default date range.
        /// </summary>
        private bool _isChecked= false;
        /// <summary>
        /// 是否全部
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                SetProperty(ref _isChecked, value);
            }
        }
        /// <summary>
        /// Typed as Visibility so the view can bind it directly; DoSearch sets it from a
        /// thread-pool thread.
        /// </summary>
        private Visibility _isLoading = Visibility.Collapsed;
        /// <summary>
        /// 加载loading
        /// </summary>
        public Visibility IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        #endregion

        #region 私有属性
        /// <summary>
        /// Written only by the subscription handler in SubscribeInit; each message overwrites both
        /// fields.
        /// </summary>
        uspPayWayQry uspPayWayInfo;
        List<OuInvoicePay> lstOuInvoicePay;
        #endregion
        /// <summary>
        /// 订阅事件注册
        /// </summary>
        private void SubscribeInit()
        {
            // Listens on the aggregator keyed by FrmChargeInvoViewModel, not on
            // SelfEventAggregator.
            IEventAggregator chargeInvoEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmChargeInvoViewModel));
            chargeInvoEventAggregator.Subscribe<KeyValuePair<uspPayWayQry,List<OuInvoicePay>>>(this, usp=> 
            {
                // Both fields hold what DeepClone returns for the message's key and value, cast
                // with as, so a result of another type leaves the field null.
                uspPayWayInfo = usp.Key.DeepClone() as uspPayWayQry;
                lstOuInvoicePay= usp.Value.DeepClone() as List<OuInvoicePay>;
            });
        }
        public int IsSimple = 1;
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Each command just forwards its parameter to the matching Execute method.
            UserControlLoadedCommand = new ViewModelCommand(parameter =>
            {
                UserControlLoadedExecute(parameter);
            });
            UserControlUnLoadedCommand = new ViewModelCommand(parameter =>
            {
                UserControlUnLoadedExecute(parameter);
            });
            SearchCommand = new ViewModelCommand(parameter =>
            {
                SearchExecute(parameter);
            });
            ResetCommand = new ViewModelCommand(parameter =>
            {
                ResetExecute(parameter);
            });
            ButtonBalanceCancelCommand = new ViewModelCommand(parameter =>
            {
                ButtonBalanceCancelExecute(parameter);
            });
        }

        /// <summary>
        /// Other code can assign this action, but only this class can read it.
        /// </summary>
        public Action OpenFrmChargeInvo
        {
            private get;
            set;
        }
    }
}
