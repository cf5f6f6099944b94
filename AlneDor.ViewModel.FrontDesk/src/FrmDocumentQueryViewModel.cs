/*
 * Backs a front-desk screen that searches outpatient charge receipts (tab 0) or their line items
 * (tab 1), lets the user cancel, verify or reprint a receipt, and prints or exports the results.
 * Search filters are bindable properties; the search command and the doctor combo both start
 * LoadUspOuInvoiceQry on a background delegate call, which turns the filters into a
 * PMDocumentQuery, fills the list for the active tab, and turns the IsLoading indicator on and
 * back off. The grid's selection handler stores the chosen receipt in _selectedInvoice, which the
 * cancel command then re-checks against the database before calling OuCharge.CancelChargeNew.
 * After a successful cancel or verify toggle the search runs again so the grid shows the new
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Toolkit;
using AlneDor.Model;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using MessageBox = AlneDor.Toolkit.MessageBox;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 单据查询控件_ViewModel
    /// </summary>
    public class FrmDocumentQueryViewModel : ViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Init must run first so every command exists before the view binds; SubscribeInit then
        /// registers for pay-way messages and unlocks the location box for the two cross-location
        /// role codes.
        /// </summary>
        public FrmDocumentQueryViewModel()
        {
            //初始化
            Init();

            //订阅
            SubscribeInit();
        }
        #endregion

        #region Define
        /// <summary>
        /// 加载单据
        /// </summary>
        private Action QueryOuInvoiceAction;

        #region property
        /// <summary>
        /// Chooses the query path in LoadUspOuInvoiceQry and the export file name prefix; any value
        /// other than 0 is treated as the detail tab.
        /// </summary>
        private int _tabIndex;
        /// <summary>
        /// tap页面 
        /// 0，单据运收费查询，1收费明细查询
        /// </summary>
        public int TabIndex
        {
            get { return _tabIndex; }
            set
            {
                SetProperty<int>(ref _tabIndex, value);
            }
        }

        /// <summary>
        /// Starts false and is set true only in SubscribeInit, when the user's role string equals
        /// one of the two role constants.
        /// </summary>
        private bool _isEnabled = false;
        /// <summary>
        /// 诊所框可用（两个跨诊所角色）
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                SetProperty<bool>(ref _isEnabled, value);
            }
        }

        /// <summary>
        /// Holds the summary line built by SearchDocumentInfo; the print command trims its leading
        /// spaces and passes it to the report.
        /// </summary>
        private string _totalAmount;
        /// <summary>
        /// 汇总统计
        /// </summary>
        public string TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                SetProperty<string>(ref _totalAmount, value, "TotalAmount");
            }
        }
        private List<uspOuInvoiceDtlQry> _uspOuInvoiceDtlQryList;
        /// <summary>
        /// 病人收费单据明显
        /// </summary>
        public List<uspOuInvoiceDtlQry> UspOuInvoiceDtlQryList
        {
            get { return _uspOuInvoiceDtlQryList; }
            set
            {
                SetProperty<List<uspOuInvoiceDtlQry>>(ref _uspOuInvoiceDtlQryList, value, "UspOuInvoiceDtlQryList");
            }
        }
        private List<uspOuInvoiceQry> _uspOuInvoiceQryList;
        /// <summary>
        /// 病人收费单据
        /// </summary>
        public List<uspOuInvoiceQry> UspOuInvoiceQryList
        {
            get { return _uspOuInvoiceQryList; }
            set
            {
                SetProperty<List<uspOuInvoiceQry>>(ref _uspOuInvoiceQryList, value, "UspOuInvoiceQryList");
            }
        }
        /// <summary>
        /// Passed as OperId in the query; 0 is kept as is and Reset sets it back to 0.
        /// </summary>
        private int _searchOperId;
        /// <summary>
        /// 收费员
        /// </summary>
        public int SearchOperId
        {
            get { return _searchOperId; }
            set
            {
                SetProperty<int>(ref _searchOperId, value, true, "SearchOperId");
            }
        }
        /// <summary>
        /// Only the date part is sent to the query and the report; Reset sets it to the server's
        /// current date.
        /// </summary>
        private DateTime _searchStartTime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime SearchStartTime
        {
            get { return _searchStartTime; }
            set
            {
                SetProperty<DateTime>(ref _searchStartTime, value, true, "SearchStartTime");
            }
        }
        /// <summary>
        /// LoadUspOuInvoiceQry refuses to run when this is earlier than SearchStartTime; only its
        /// date part is sent.
        /// </summary>
        private DateTime _searchEndTime;
        /// <summary>
        ///  结束时间
        /// </summary>
        public DateTime SearchEndTime
        {
            get { return _searchEndTime; }
            set
            {
                SetProperty<DateTime>(ref _searchEndTime, value, true, "SearchEndTime");
            }
        }
        /// <summary>
        /// Set to the logged-in doctor on load and on reset; the location combo may instead set it
        /// to 0, the all-doctors entry.
        /// </summary>
        private int _searchDoctorId;
        /// <summary>
        /// 门诊医生
        /// </summary>
        public int SearchDoctorId
        {
            get { return _searchDoctorId; }
            set
            {
                SetProperty<int>(ref _searchDoctorId, value, true, "SearchDoctorId");
            }
        }
        /// <summary>
        /// Sent unchanged as PayWay; Reset sets it to 0.
        /// </summary>
        private int _searchPayWay;
        /// <summary>
        /// 支付方式
        /// </summary>
        public int SearchPayWay
        {
            get { return _searchPayWay; }
            set
            {
                SetProperty<int>(ref _searchPayWay, value, true, "SearchPayWay");
            }
        }

        /// <summary>
        /// Used as the IsCancel value that rows must match: false shows valid receipts, true shows
        /// cancelled ones.
        /// </summary>
        private bool _isObsolete;
        /// <summary>
        /// 是否作废 false单据  true作废
        /// </summary>
        public bool IsObsolete
        {
            get { return _isObsolete; }
            set
            {
                // The value is stored before the check, so the getter below already returns the
                // new value; turning this on clears IsCharge, while turning it off leaves IsCharge
                // alone.
                SetProperty<bool>(ref _isObsolete, value);
                if (IsObsolete)
                {
                    IsCharge = false;
                }
            }
        }

        /// <summary>
        /// Paired with IsObsolete: setting either to true sets the other to false, and the nested
        /// setter stops because its own value is then false.
        /// </summary>
        private bool _isCharge = true;
        /// <summary>
        /// 收费单据
        /// </summary>
        public bool IsCharge
        {
            get { return _isCharge; }
            set
            {
                SetProperty<bool>(ref _isCharge, value);
                if (IsCharge)
                {
                    IsObsolete = false;
                }
            }
        }
        /// <summary>
        /// Initialised from the user's profile when the object is built; the query reads the
        /// backing field directly.
        /// </summary>
        private int _searchLocationID = UserProfiles.LocationID;
        /// <summary>
        /// 院区
        /// </summary>
        public int SearchLocationID
        {
            get { return _searchLocationID; }
            set
            {
                SetProperty<int>(ref _searchLocationID, value, true, "SearchLocationID");
            }
        }

        /// <summary>
        /// Starts as an empty list and is rebuilt by the location combo handler with an all-doctors
        /// entry (ID 0) at the top.
        /// </summary>
        private List<uspOuDoctorQry> _uspOuDoctorQryList = new List<uspOuDoctorQry>();
        /// <summary>
        /// 科室医生列表
        /// </summary>
        public List<uspOuDoctorQry> UspOuDoctorQryList
        {
            get { return _uspOuDoctorQryList; }
            set
            {
                SetProperty<List<uspOuDoctorQry>>(ref _uspOuDoctorQryList, value);
            }
        }

        /// <summary>
        /// A null value is replaced by an empty string before the query is built, and the text is
        /// trimmed when sent.
        /// </summary>
        private string _searchInvoNo = string.Empty;
        /// <summary>
        /// 单据号
        /// </summary>
        public string SearchInvoNo
        {
            get { return _searchInvoNo; }
            set
            {
                SetProperty<string>(ref _searchInvoNo, value);
            }
        }

        private string _searchPatName = string.Empty;
        /// <summary>
        /// 病人姓名
        /// </summary>
        public string SearchPatName
        {
            get { return _searchPatName; }
            set
            {
                SetProperty(ref _searchPatName, value);
            }
        }

        /// <summary>
        /// Switched to Visible when the query is assembled and back to Collapsed when a result list
        /// is set; the early return on a bad date range leaves it unchanged.
        /// </summary>
        private Visibility _isLoading = Visibility.Collapsed;
        /// <summary>
        /// 窗口是否正在加载
        /// </summary>
        public Visibility IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        /// <summary>
        /// Paired with IsNoVerify the same way as IsObsolete and IsCharge; with both false the
        /// verify state is not filtered.
        /// </summary>
        private bool _isVerify = false;
        /// <summary>
        /// 是否审核
        /// true:审核 fales未审核
        /// </summary>
        public bool IsVerify
        {
            get { return _isVerify; }
            set
            {
                SetProperty(ref _isVerify, value);
                if (IsVerify)
                {
                    IsNoVerify = false;
                }
            }
        }

        private bool _isNoVerify = false;
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsNoVerify
        {
            get { return _isNoVerify; }
            set
            {
                SetProperty(ref _isNoVerify, value);
                if (IsNoVerify==true)
                {
                    IsVerify = false;
                }
            }
        }

        /// <summary>收费诊别</summary>
        private const string CHAOJIGUAN = "1018";
        /// <summary>
        /// Both role codes are compared against the whole UserRoleIDs string in SubscribeInit, so
        /// an exact string match is required.
        /// </summary>
        private const string YILIANTIGU = "1238";
        #endregion property

        #region command
        /// <summary>
        /// 单据查询栏--页面加载
        /// </summary>
        public ICommand FrmDocumentQueryUserControlLoadedCommand { get; private set; }
        public ICommand BtnResetClickCommand { get; private set; }
        public ICommand BtnObsoleteBillClickCommand { get; private set; }
        /// <summary>
        /// Takes the grid's event sender and arguments so the handler can read the DataGrid's
        /// selected cells.
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> DrgChargeBillInfoSelectedCellsChangedCommand { get; private set; }
        public ICommand CboHospitalSelectionChangedFilterDoctorSourceCommand { get; private set; }

        public ICommand CboDoctorSelectionChangedCommand { get; private set; }
        public ICommand BtnAgainPrintClickCommand { get; private set; }
        public ICommand BtnVerifyBillClickCommand { get; protected set; }
        #endregion command
        #endregion

        #region member
        /// <summary>
        /// Set by the grid selection handler to the first registration found for the selected
        /// receipt's patient, or null when none is visible to this user.
        /// </summary>
        uspHisOuPatientQry _currentPatient; //当前选中的病人
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            FrmDocumentQueryUserControlLoadedCommand = new ViewModelCommand(FrmDocumentQueryUserControlLoadedExecute);
            // Print, search and export commands are assigned here alongside the ones declared in
            // this class.
            PrintCommand = new ViewModelCommand((parameter) => { BtnPrintInfoClickExecute(); });
            SearchCommand = new ViewModelCommand((parameter) => { BtnSearchClickExecute(); });
            BtnResetClickCommand = new ViewModelCommand(parameter => { BtnResetClickExecute(); });
            BtnObsoleteBillClickCommand = new ViewModelCommand(parameter => { BtnObsoleteBillClickExecute(); });
            DrgChargeBillInfoSelectedCellsChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => { DrgChargeBillInfoSelectedCellsChangedExecute(eventInfo); });
            ExportCommand = new ViewModelCommand(parameter => { BtnExportChargeInfoClickExecute(parameter); });
            // The search and doctor-change commands both run this delegate asynchronously through
            // BeginInvoke, so their handlers return before the lists are updated.
            QueryOuInvoiceAction = LoadUspOuInvoiceQry;
            CboHospitalSelectionChangedFilterDoctorSourceCommand = new ViewModelCommand(paramter => { CboHospitalSelectionChangedFilterDoctorSourceExecute(); });
            CboDoctorSelectionChangedCommand = new ViewModelCommand(paramter => { CboDoctorSelectionChangedExecute(); });
            BtnAgainPrintClickCommand = new ViewModelCommand(paramter => { BtnAgainPrintClickExecute(paramter); });
            BtnVerifyBillClickCommand = new ViewModelCommand(paramter => { BtnVerifyBillClickExecute(paramter); });
        }

        /// <summary>
        /// 订阅
        /// </summary>
        private void SubscribeInit()
        {
            // Messages are looked up by the charge view model's type, so only messages published
            // on that aggregator reach this handler.
            IEventAggregator iEvent = AggregateMediator.Instance.GetEventAggregator(typeof(FrmVeldaLixChargeInvoViewModel));
            iEvent.Subscribe<KeyValuePair<uspPayWayQry, List<OuInvoicePay>>>(this, ouInvoicePay =>
            {
                // Deep copies are stored so later changes made by the publisher to its pay-way
                // objects do not alter these fields.
                _uspPayWayInfo = ouInvoicePay.Key.DeepClone() as uspPayWayQry;
                _ouInvoicePayList = ouInvoicePay.Value.DeepClone() as List<OuInvoicePay>;
            });

            if (UserProfiles.UserRoleIDs == CHAOJIGUAN || UserProfiles.UserRoleIDs == YILIANTIGU)//收费诊别为专家门诊和疑难特需  
            {
                IsEnabled = true;
            }
        }
        #endregion member

        #region method
        /// <summary>
        /// 页面加载执行的方法
        /// </summary>
        /// <param name="parameter"></param>
        private void FrmDocumentQueryUserControlLoadedExecute(object parameter)
        {
            //初始化登录人为收费
            SearchDoctorId = UserProfiles.DoctorID;
            // Resets the location to the user's own so the filter matches the profile each time
            // the control loads.
            SearchLocationID= UserProfiles.LocationID;
        }

        /// <summary>
        /// 打印按钮执行的方法
        /// </summary>
        private void BtnPrintInfoClickExecute()
        {
            // A null or empty receipt list shows a message instead of opening the preview; the
            // detail list is never printed here.
            if (UspOuInvoiceQryList != null && UspOuInvoiceQryList.Count > 0)
            {
                List<ReportParameter> lstParam = new List<ReportParameter>();
                lstParam.Add(new ReportParameter("TotalAmount", TotalAmount.TrimStart()));
                // Date.ToString keeps a midnight time part, formatted by the current culture.
                lstParam.Add(new ReportParameter("BeginTime", SearchStartTime.Date.ToString()));
                lstParam.Add(new ReportParameter("EndTime", SearchEndTime.Date.ToString()));
                lstParam.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                ReportHelper.PrintPreview("OuInvoiceBillQry", UspOuInvoiceQryList, lstParam);
            }
            else
            {
                FrmMessageRemind.Show("列表为空！");
            }
        }

        /// <summary>
        /// 查询按钮执行的方法
        /// </summary>
        private void BtnSearchClickExecute()
        {
            if (QueryOuInvoiceAction != null)
            {
                // BeginInvoke runs the load on a thread-pool thread with no callback and no
                // EndInvoke, so nothing here waits for or reports its completion.
                QueryOuInvoiceAction.BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// 重置清空查询条件
        /// </summary>
        private void BtnResetClickExecute()
        {
            // Only the text, payer, date, doctor and location filters are reset; the cancelled,
            // charge and verify flags keep their values and no new search is started.
            SearchPayWay = 0;
            // Start and end are both set to the server's current date with the time cut off,
            // giving a one-day range.
            SearchStartTime = DBClientService.GetServerTime().Date;
            SearchEndTime = DBClientService.GetServerTime().Date;
            SearchPatName = string.Empty;
            SearchOperId = 0;
            SearchInvoNo = string.Empty;
            SearchDoctorId = UserProfiles.DoctorID;
            SearchLocationID = UserProfiles.LocationID;
        }
        /// <summary>
        /// 选择单据执行的方法
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DrgChargeBillInfoSelectedCellsChangedExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            // When the grid has no selected cells, as after its items are refreshed, the selection
            // is cleared so a later cancel cannot act on a stale receipt.
            DataGrid sender = eventInfo.Sender as DataGrid;
            if (sender != null && sender.SelectedCells.Count != 0)
            {
                // Only the first selected cell's row is used, so a multi-cell selection still
                // picks one receipt.
                _selectedInvoice = sender.SelectedCells[0].Item as uspOuInvoiceQry;
                if (Global.CanSeeIllness)
                {
                    _currentPatient = (OuClinicDiagnosis.GetAllRegisterListByPatID(_selectedInvoice.PatId)).FirstOrDefault();
                }
                else
                {
                    // Without the right to see hidden illness, registrations flagged IsHideIllness
                    // are skipped, so _currentPatient can be null even when the patient has
                    // registrations.
                    _currentPatient = (OuClinicDiagnosis.GetAllRegisterListByPatID(_selectedInvoice.PatId).Where(
                      t => !t.IsHideIllness)).FirstOrDefault();
                }
            }
            else
                _selectedInvoice = null; // 查询、审核后列表重取，选择清空：作废不再取原来的单据
        }

        /// <summary>
        /// 审核/维护
        /// </summary>
        /// <param name="paramter"></param>
        private void BtnVerifyBillClickExecute(object paramter)
        {
            // The permission check runs before the parameter is examined, so a user without this
            // right gets no further effect.
            bool isMenuEnable = IsCanAccessThisModule("前台咨询", "收费单据查询", "审核/维护");
            if (!isMenuEnable)
            {
                return;
            }
            //审核状态IsVerify如果为已审核true，则更改为未审核false，更新，
            if (paramter != null && paramter is uspOuInvoiceQry)
            {
                // The parameter is the grid row; its IsVerify decides the new value, which is
                // written onto a freshly loaded OuInvoice.
                uspOuInvoiceQry uspOu = paramter as uspOuInvoiceQry;
                OuInvoice OuInvo = DBClientService.GetModelByID<OuInvoice>(uspOu.ID);
                // For example, a row showing verified true causes false to be saved; a row showing
                // false causes true.
                if (uspOu.IsVerify == true)
                {
                    OuInvo.IsVerify = false;
                }
                else
                {
                    OuInvo.IsVerify = true;
                }
                //更新患者审核状况
                bool isSucced = DBClientService.Update(OuInvo);
                if (isSucced)
                {
                    FrmMessageRemind.Show("操作成功！");
                    // Re-running the search reloads the grid so the row reflects the saved verify
                    // state.
                    BtnSearchClickExecute();
                }
                else
                {
                    FrmMessageRemind.Show("操作失败！");
                }
            }
        }
      
        /// <summary>
        /// 收费单作废
        /// </summary>
        private void BtnObsoleteBillClickExecute()
        {
            // Null means nothing has been selected since the last list refresh; only after that
            // does the database record get loaded.
            if (_selectedInvoice == null)
            {
                FrmMessageRemind.Show("请先选择病人");
                return;
            }
            OuInvoice ouInvoiceInfo = DBClientService.GetModelByID<OuInvoice>(_selectedInvoice.ID);   
            // CheckInvoiceData shows its own message for each failure, so this method just stops
            // on false.
            bool isValid = CheckInvoiceData(ouInvoiceInfo);
            if (!isValid)
            {
                return;
            }

            //确定是否作废
            if (FrmMessageBox.ShowDialog(string.Format("您确定要作废病人【{0}】的{1}收费单据吗？", _selectedInvoice.PatientName, ouInvoiceInfo.InvoNo), "系统提示") == true)
            {
                PMCancelCharge iParameter = new PMCancelCharge();
                iParameter.HospitalID = UserProfiles.HospitalID;
                iParameter.LocationID = UserProfiles.LocationID;
                iParameter.CancelOperID = UserProfiles.UserID;
                iParameter.CancelMemo = "作废";
                iParameter.OuInvoiceInfo = ouInvoiceInfo;
                // Only the exact setting value "1" turns on real-time stock reduction; any other
                // value, including none, gives false.
                iParameter.RealTimeReduction = Utils.GetSystemSettingEx("IsRealTimeReduction") == "1" ? true : false;//收费是否实时扣减库存，作废单据影响库存
                ReturnValue iResult = OuCharge.CancelChargeNew(iParameter);
                // ErrorCode 0 is treated as success; any other code shows ErrorMsg after the
                // failure text.
                if (iResult.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("作废成功");
                    BtnSearchClickExecute();
                    // The selection is replaced by an empty receipt with ID 0, so a second cancel
                    // without reselecting stops at the "请选择收费单据" check in CheckInvoiceData.
                    _selectedInvoice = new uspOuInvoiceQry();
                }
                else
                {
                    FrmMessageRemind.Show("作废失败" + iResult.ErrorMsg);
                }
            }
        }

        /// <summary>收费单据用于作废</summary>
        public uspOuInvoiceQry _selectedInvoice;
        /// <summary>
        /// Both pay-way fields are filled only by the subscription in SubscribeInit.
        /// </summary>
        List<OuInvoicePay> _ouInvoicePayList;//收费单上对应的付款方式
        uspPayWayQry _uspPayWayInfo;//付款方式

        /// <summary>
        /// 检验单据作废数据可操作性
        /// </summary>
        /// <param name="ouInvoiceInfo">单据</param>
        /// <returns></returns>
        private bool CheckInvoiceData(OuInvoice ouInvoiceInfo)
        {
            // Checks run in a fixed order and stop at the first failure: a selected ID, no
            // distributed drugs, not already cancelled, no refund invoice, cancel permission, an
            // existing database record, not verified.
            bool isrefundInvoice = _selectedInvoice != null && _selectedInvoice.ID != 0;         

            if (!isrefundInvoice)
            {
                FrmMessageRemind.Show("请选择收费单据！");
                return false;
            }

            //判断是否已经发药，发药后不可以作废
            List<OuDrugDistribute> ouDrugDistrbuteLst = DBClientService.GetList<OuDrugDistribute>("IsDistributed and IsActive and InvoId=@0", _selectedInvoice.ID);
            // The query already asks for distributed, active rows for this invoice, so any
            // returned row that is marked distributed blocks the cancel.
            if (ouDrugDistrbuteLst.Count > 0)
            {
                foreach (OuDrugDistribute ouDrugDistribute in ouDrugDistrbuteLst)
                {
                    if (ouDrugDistribute.IsDistributed == true)//是否发药 true发药 false未发药 
                    {
                        MessageBox.Show("药房已发药不允许作废，请先取消发药！");
                        return false;
                    }
                }
            }
            //判断单据是否已经作废
            if (_selectedInvoice.IsCancel)
            {
                MessageBox.Show("该病人的收费单据已作废，操作已取消！");
                return false;
            }

            // Another invoice whose InvoLastId is this receipt's ID marks it as already refunded.
            bool IsInvoiceLastId = DBClientService.GetList<OuInvoice>("InvoLastId = @0", _selectedInvoice.ID).FirstOrDefault() != null;
            if (IsInvoiceLastId)
            {
                FrmMessageRemind.Show("该病人已退费，无法执行此操作");
                return false;
            }

            //是否可以执行此操作
            bool isMenuEnable = IsCanAccessThisModule("前台咨询", "收费单据查询", "删除/作废");
            if (!isMenuEnable)
            {
                return false;
            }
            // A record that could not be loaded, or one with a non-positive ID, cannot be
            // cancelled.
            if (ouInvoiceInfo == null || ouInvoiceInfo.ID <= 0)
            {
                FrmMessageRemind.Show("请先双击选择已收费病人！");
                return false;
            }

            // The verify state here comes from the database record, unlike the cancel state above.
            if (ouInvoiceInfo.IsVerify == true)
            {
                FrmMessageRemind.Show("此单据已审核，无法执行此操作");
                return false;
            }           
            return true;
        }


        /// <summary>
        /// 导出单据明细信息
        /// </summary>
        /// <param name="parameter"></param>
        protected void BtnExportChargeInfoClickExecute(object parameter)
        {
            // The parameter is expected to be the DataGrid to export; the file name ends with the
            // server date as eight digits in year, month, day order.
            DataGrid dataGrid = parameter as DataGrid;
            ExcelHelper excel = new ExcelHelper();

            string fileName = string.Empty;

            // Tab 0 exports under the receipt-query name, any other tab under the patient-detail
            // name.
            if (TabIndex == 0)
            {
                fileName = "收费单据查询" + string.Format("{0:yyyyMMdd}", DBClientService.GetServerTime());
            }
            else
            {
                fileName = "病人明细单据查询" + string.Format("{0:yyyyMMdd}", DBClientService.GetServerTime());
            }

            excel.ExportToExcel(fileName, dataGrid);
        }

        /// <summary>
        /// 选择医院别，相应的过滤医生集合
        /// </summary>
        private void CboHospitalSelectionChangedFilterDoctorSourceExecute()
        {
            string[] operIds = null;
            List<uspOuDoctorQry> newOuDoctorList = new List<uspOuDoctorQry>();

            //科室医生关系
            List<BsUserLocation> bsUserLocationList = new List<BsUserLocation>();
            // A positive location limits the doctors to that location's user links; 0 or a
            // negative value uses the links of all locations.
            if (SearchLocationID > 0)
            {
                bsUserLocationList = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == SearchLocationID);
            }
            else
            {
            bsUserLocationList = UtilsLocCache.GetCacheAll<BsUserLocation>().ToList();
            }

            // With no user links the method returns early and the previous doctor list and
            // selection stay as they were.
            if (bsUserLocationList == null || bsUserLocationList.Count == 0)
            {
                return;
            }
            // operIds holds the OperId values as text, matched against each user's ID converted to
            // text.
            operIds = bsUserLocationList.CopyTo("OperId");
            List<BsUser> bsUserList = UtilsLocCache.GetCacheAll<BsUser>().OrderBy(t => t.Name).ToList();
            // Only active users allowed to prescribe are kept, and the name order from the line
            // above is preserved.
            bsUserList = bsUserList.Where(t => operIds.Contains(t.ID.ToString()) && t.IsRecipe && t.IsActive).ToList();//收费医生集合
            UserAddToOuDoctorList(newOuDoctorList, bsUserList);
            // The all-doctors entry with ID 0 goes first, so it is the fallback selection below.
            newOuDoctorList.Insert(0, new uspOuDoctorQry() { ID = 0, Name = "---全部---" });
            
            // Setting null before the new list makes the property change twice, so bound controls
            // rebind to the new list.
            this.UspOuDoctorQryList = null;
            this.UspOuDoctorQryList = newOuDoctorList;
            if (UspOuDoctorQryList != null && UspOuDoctorQryList.Count > 0)
            {
                // Selects the logged-in doctor by default if that doctor belongs to this campus.
                // If not, the first entry (---全部---) is selected.
                if (UspOuDoctorQryList.Find((t => t.ID == UserProfiles.DoctorID)) == null)//显示登陆医生
                {
                    // FirstOrDefault here is always the all-doctors entry inserted above, so the
                    // doctor filter becomes 0.
                    this.SearchDoctorId = UspOuDoctorQryList.FirstOrDefault().ID;
                }
                else
                {
                    this.SearchDoctorId = UserProfiles.DoctorID;

                }
            }
        }

        /// <summary>
        /// 转换操作
        /// </summary>
        /// <param name="ouDoctorList">候选列表</param>
        /// <param name="bsUserList">转换内容源</param>
        private void UserAddToOuDoctorList(List<uspOuDoctorQry> ouDoctorList, List<BsUser> bsUserList)
        {
            // Copies ID, name, registration type and location of each user in order; the target
            // list is changed in place.
            foreach (BsUser user in bsUserList)
            {
                uspOuDoctorQry ouDoctor = new uspOuDoctorQry()
                {
                    ID = user.ID,
                    Name = user.Name,
                    RegTypeId = user.RegTypeId,
                    LocationId = user.LocationId
                };
                ouDoctorList.Add(ouDoctor);
            }
        }

        /// <summary>
        /// 医生下拉选择改变执行的方法
        /// </summary>
        private void CboDoctorSelectionChangedExecute()
        {
            if (QueryOuInvoiceAction != null)
            {
                QueryOuInvoiceAction.BeginInvoke(null, null);
            }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadUspOuInvoiceQry()
        {
            // Validation happens before the loading indicator is shown, so a bad range only shows
            // the reminder.
            if (SearchEndTime < SearchStartTime)
            {
                FrmMessageRemind.Show("结束时间不能小于开始时间！", "系统提醒");
                return;
            }
            // Building the query also switches IsLoading to Visible and replaces null text filters
            // with empty strings.
            PMDocumentQuery pmDocumentQuery = CombinatorialSearchCondition();
            if (TabIndex == 0)
            {
                SearchDocumentInfo(pmDocumentQuery);
            }
            else
            {
                List<uspOuInvoiceDtlQry> uspOuInvoiceDtlList = OuCharge.LoadOuInvoiceDtl(pmDocumentQuery);
                // Privacy patients are left out for a user who may not see them, as in the receipt
                // list, before any of the filters below.
                uspOuInvoiceDtlList = uspOuInvoiceDtlList.Where(t => Global.CanSeeIllness || !t.IsHideIllness).ToList();
                // Detail rows must match the cancelled flag and are ordered by patient name,
                // descending.
                UspOuInvoiceDtlQryList = uspOuInvoiceDtlList.Where(t =>
                                                                       t.IsCancel == IsObsolete).
                                                                       OrderByDescending(t => t.PatName).
                                                                       ToList();
                //加载完数据，窗口的状态为未加载
                IsLoading = Visibility.Collapsed;
                // When a verify filter is on, the list is rebuilt from the unfiltered rows with
                // the cancel and verify conditions and without the name ordering; for example,
                // with IsObsolete false and IsVerify true only active, verified rows remain.
                if (IsVerify)
                {
                    UspOuInvoiceDtlQryList = uspOuInvoiceDtlList.Where(t => t.IsCancel == IsObsolete && t.IsVerify == true).ToList();
                }
                if (IsNoVerify)
                {
                    UspOuInvoiceDtlQryList = uspOuInvoiceDtlList.Where(t => t.IsCancel == IsObsolete && t.IsVerify == false).ToList();
                }
            }
        }

        /// <summary>
        /// 查找单据列表
        /// </summary>
        /// <param name="pmDocumentQuery">查询参数</param>
        private void SearchDocumentInfo(PMDocumentQuery pmDocumentQuery)
        {
            //初始化
            this.UspOuInvoiceQryList = OuCharge.GetOuInvoiceList(pmDocumentQuery, Global.CanSeeIllness, IsObsolete, IsVerify, IsNoVerify);
            // Tally rows add AccountAmount to the unpaid sum and the rest of AmountPay to the paid
            // sum. For example, paid rows of 100 and 50 plus a tally row of 30 (10 of it in cash,
            // 20 on account) give paid 160, unpaid 20 and total 180.
            double totalAmount = 0;//费用总计   
            // The existing comment's example maps onto these: amountPay gets 100 + 50 + (30 - 20)
            // = 160 and amountArrears gets 20.
            double amountArrears = 0;//欠费总计
            double amountPay = 0;//已收款金额
            //计算已收费结总金额
            UspOuInvoiceQryList.ForEach(t =>
            {
                amountPay += t.IsTally ? t.AmountPay - t.AccountAmount : t.AmountPay;
            });
            //计算欠费结算总金额
            UspOuInvoiceQryList.ForEach(t =>
            {
                if (t.IsTally) { amountArrears += t.AccountAmount; }
            });

            //计算费用总计
            totalAmount = amountPay + amountArrears;
            string format = string.Empty;

            // The N format shows two decimals with group separators by the current culture; the
            // fourth slot is filled with an empty string.
            TotalAmount = string.Format("总费用:￥{0:N}  已收款:￥{1:N}  未收款:￥{2:N}  {3:N}", totalAmount, amountPay, amountArrears, format);
            IsLoading = Visibility.Collapsed;
        }
        /// <summary>
        /// 组合搜索条件
        /// </summary>
        /// <returns>搜索条件</returns>
        private PMDocumentQuery CombinatorialSearchCondition()
        {
            //开始查询，窗口显示正在加载
            IsLoading = Visibility.Visible;
            //初始化默认序号
            SearchInvoNo = SearchInvoNo == null ? string.Empty : SearchInvoNo;
            // Text filters are set to empty strings when null so the Trim calls below cannot fail;
            // the numeric lines keep their value either way.
            SearchOperId = SearchOperId == 0 ? 0 : SearchOperId;
            SearchPatName = SearchPatName == null ? string.Empty : SearchPatName;
            SearchDoctorId = SearchDoctorId == 0 ? 0 : SearchDoctorId;

            PMDocumentQuery pmDocumentQuery = new PMDocumentQuery();
            pmDocumentQuery.InvoNo = SearchInvoNo.Trim();
            pmDocumentQuery.StartTime = SearchStartTime.Date;
            // Both ends carry only the date, so a one-day search sends the same value for start
            // and end.
            pmDocumentQuery.EndTime = SearchEndTime.Date;
            pmDocumentQuery.DoctorId = SearchDoctorId;
            pmDocumentQuery.PatName = SearchPatName.Trim();
            pmDocumentQuery.OperId = SearchOperId;
            pmDocumentQuery.LocationID = _searchLocationID;
            pmDocumentQuery.PayWay = SearchPayWay;
            return pmDocumentQuery;
        }

        /// <summary>
        /// 重打单据
        /// </summary>
        /// <param name="ouInvoiceQry"></param>
        private void BtnAgainPrintClickExecute(object ouInvoiceQry)
        {
            // Anything other than a uspOuInvoiceQry row is ignored; the patient is looked up by
            // the row's invoice number, and nothing prints when none is found.
            if (ouInvoiceQry is uspOuInvoiceQry)
            {
                uspOuInvoiceQry uspOuInvoice = ouInvoiceQry as uspOuInvoiceQry;
                uspHisOuPatientQry patInfo = OuCharge.LoaduspHisOuPatientByInvoice(uspOuInvoice.InvoNo);
                if (patInfo != null)
                {
                    PrintHelper.ButtonPrintExecute(patInfo.InvoceNo, patInfo);
                }
            }
        }
        #endregion method
    }
}
