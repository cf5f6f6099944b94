/*
 * Shows bills still waiting for audit in the chosen house and lets the user view their details,
 * audit them or print them. Refresh reads the pending list on a background task and applies it on
 * the UI thread, then selects the first row through LoadGridDetail and the view's SelectFirstItem
 * callback. The selected bill's LsActType picks the detail query in SetLstNotAuditBillDetail, the
 * audit routine in Audit and the report in Print. Every audit routine reads the current
 * LstNotAuditBillDetail, so the details must belong to the selected bill. A successful audit
 * removes that bill through RefreshGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Config.Business;
using AlneDor.IServices.HuRmSystem;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.EnumDefine;
using AlneDor.Reports;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using AlneDor.Client.Base.BaseForm.ViewModel;
using System.Threading.Tasks;
using AlneDor.Toolkit;
using AlneDor.MvvmFrame.Auxiliary;
namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// Master rows are uspSelectHuNotAuthorizeQry records and detail rows are AuditBillDetailInfo
    /// records.
    /// </summary>
    public class HuSHViewModel : SHViewModel<uspSelectHuNotAuthorizeQry, AuditBillDetailInfo>
    {
        /// <summary>
        /// The view supplies this callback to select a grid row; it is called after Refresh and
        /// RefreshGrid rebuild the list, and skipped when null.
        /// </summary>
        public System.Action SelectFirstItem { get; set; }

        /// <summary>
        /// The field is public, so writing it directly skips the change notification that the
        /// DepotId setter raises.
        /// </summary>
        public int _depotId = 0;
        /// <summary>
        /// 库房id
        /// </summary>
        public int DepotId
        {
            get { return _depotId; }
            set { SetProperty(ref this._depotId, value); }
        }


         /// <summary>
        /// 构造函数
        /// </summary>
        public HuSHViewModel()
            : base()
        {
            // Sets the audit kind that the shared base view model works with.
            AuditType = EnumAuditType.HuAudit;
        }

        /// <summary>
        /// 设置基础数据表
        /// </summary>
        protected override void SetBaseTable()
        {
            // The base tables load first, then the house list; HuSplitAuth later looks up the
            // current house's name in LstBsHouse.
            base.SetBaseTable();
            //仓库类
            LstBsHouse = GetBsHouse();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void SearchHouseListCommandExcute()
        {
            // Clears the selection before the list is replaced, so no old bill stays selected
            // against new rows.
            NotAuditBillInfo = null;
            // Unlike Refresh, this query runs on the calling thread.
            LstNotAuditBill = Service.HuRmBillQuery.GetUspSelectHuNotAuthorize(UserProfiles.LocationID, HoueseID);
            // An empty result becomes null, and GetDataGridSummary then reports zero rows and
            // totals.
            if (LstNotAuditBill.Count == 0)
                LstNotAuditBill = null;
            else
            {
            }
            // Both grids are reset, so both summaries are recomputed.
            LstNotAuditBillDetail = null;
            GetDataGridSummary();
            GetDataGridDetailSummary();
        }


        /// <summary>
        /// 重新加载数据
        /// </summary>
        public void LoadDataExcute()
        {
            Refresh();
        }

        /// <summary>
        /// 刷新操作
        /// </summary>
        protected override void Refresh()
        {
           
            // The service call runs on a worker thread; only the assignments to bound properties
            // are sent back to the UI thread.
            Task task = Task.Factory.StartNew(() =>{

                List<uspSelectHuNotAuthorizeQry> LstNotAuditBillTemp = Service.HuRmBillQuery.GetUspSelectHuNotAuthorize(UserProfiles.LocationID, HoueseID);
                // A null result leaves the list already on screen unchanged.
                if (LstNotAuditBillTemp == null)
                    return;
                // The fetched list is passed in as the state argument o, so the UI-thread delegate
                // does not read the local variable.
                DispatcherHelper.CheckBeginInvokeOnUI(o =>
                {
                    LstNotAuditBill = o;
                    GetDataGridSummary();

                    // The master summary is set before LoadGridDetail picks the first bill, and
                    // the view's own selection happens last.
                    LoadGridDetail();

                    if (SelectFirstItem != null)
                    {
                        SelectFirstItem();
                    }
                }, LstNotAuditBillTemp);
            });
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            // Replaces the base RefreshCommand so the toolbar refresh uses this class's background
            // Refresh.
            RefreshCommand = new ViewModelCommand(obj =>
             {
                 Refresh();
             });
        }

        /// <summary>
        /// Example: two rows with StockTotle 10 and 5.5 and RetailTotle 12 and 7 give Rows 2,
        /// StockTotal 15.5 and RetailTotal 19.
        /// </summary>
        private void GetDataGridSummary()
        {
            DataGridSummary vmSummary = new DataGridSummary();
            if (LstNotAuditBill == null || LstNotAuditBill.Count == 0)
            {
                vmSummary.RetailTotal = 0;
                vmSummary.StockTotal = 0;
                vmSummary.Rows = 0;               
            }
            else
            {
                vmSummary.Rows = LstNotAuditBill.Count();
                vmSummary.StockTotal  = LstNotAuditBill.Sum(m => m.StockTotle);
                vmSummary.RetailTotal = LstNotAuditBill.Sum(m => m.RetailTotle);
            }                
            // Null is assigned before the new instance, so the bound property goes through an
            // empty state before showing the new totals.
            DataGridSummary = null;
            DataGridSummary = vmSummary;
        }

        /// <summary>
        /// Detail totals use different fields: RetailTotal comes from TotalRetail and StockTotal
        /// from TotalPrice.
        /// </summary>
        private void GetDataGridDetailSummary()
        {
            DataGridSummary vmSummary = new DataGridSummary();
            if (LstNotAuditBillDetail == null || LstNotAuditBillDetail.Count==0)
            {
                vmSummary.RetailTotal = 0;
                vmSummary.StockTotal = 0;
                vmSummary.Rows = 0; 
            }
            else
            {
                vmSummary.Rows = LstNotAuditBillDetail.Count;
                vmSummary.RetailTotal = LstNotAuditBillDetail.Sum(m => m.TotalRetail);
                vmSummary.StockTotal = LstNotAuditBillDetail.Sum(m => m.TotalPrice);
            }
            DataGridDetailSummary = null;
            DataGridDetailSummary = vmSummary;
          
        }
       
        /// <summary>
        /// An empty master list clears both the selection and the details; otherwise the first bill
        /// becomes selected.
        /// </summary>
        private void LoadGridDetail()
        {
            if (LstNotAuditBill == null || LstNotAuditBill.Count == 0)
            {
                NotAuditBillInfo = null;
                LstNotAuditBillDetail = null;
            }
            else
            {
                NotAuditBillInfo = LstNotAuditBill.FirstOrDefault();
            }
            // The summary reflects whatever LstNotAuditBillDetail holds at this moment.
            GetDataGridDetailSummary();
        }
        /// <summary>
        ///  刷新单据主表
        /// </summary>
        private void RefreshGrid()
        {
            //刷新
            LstNotAuditBill.Remove(NotAuditBillInfo);
            // The audited bill is removed from the list in memory rather than queried again.
            // Because tempB is the same list instance, assigning null and then the list again
            // makes bindings read it once more.
            List<uspSelectHuNotAuthorizeQry> tempB = LstNotAuditBill;
            LstNotAuditBill = null;
            LstNotAuditBill = tempB;
            GetDataGridSummary();


            // After the removal, the next bill becomes selected and its details follow.
            LoadGridDetail();

            if (SelectFirstItem != null)
            {
                SelectFirstItem();
            }
        }

        /// <summary>
        ///  设置单据详细信息
        /// </summary>
        protected override void SetLstNotAuditBillDetail()
        {
            // Does nothing when no bill is selected.
            if (NotAuditBillInfo == null)
                return;
            // The stored action type picks which detail query and source type to use.
            EnumHuActType ActType = (EnumHuActType)NotAuditBillInfo.LsActType;
            int BillId = NotAuditBillInfo.ID;
            IHuRmBillQueryService ser = Service.HuRmBillQuery.Instance;
            //出库单
            if (ActType == EnumHuActType.HuOut)
            {
                List<CKBillInfoQry> vn_CKBillInfoList = new List<CKBillInfoQry>();
                vn_CKBillInfoList = ser.GetCKBillInfoQry(BillId);
                // Each branch converts its typed rows into AuditBillDetailInfo with
                // EmitService.ConvertTo, so every bill type shares one detail grid.
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<CKBillInfoQry, AuditBillDetailInfo>(vn_CKBillInfoList);
            }
            //退库单
            else if (ActType == EnumHuActType.RmApplbackOut)
            {
                List<TKBillInfoQry> vn_TKBillInfoList = new List<TKBillInfoQry>();
                vn_TKBillInfoList = ser.GetTKBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<TKBillInfoQry, AuditBillDetailInfo>(vn_TKBillInfoList);
            }
            //退货单
            else if (ActType == EnumHuActType.HuBackOut)
            {
                List<THBillInfoQry> vn_THBillInfoList = new List<THBillInfoQry>();
                vn_THBillInfoList = ser.GetTHBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<THBillInfoQry, AuditBillDetailInfo>(vn_THBillInfoList);
            }
            //报损单
            else if (ActType == EnumHuActType.HuLoseOut)
            {
                List<BSBillInfoQry> vn_BSBillInfoList = new List<BSBillInfoQry>();
                vn_BSBillInfoList = ser.GetBSBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<BSBillInfoQry, AuditBillDetailInfo>(vn_BSBillInfoList);
            }
            //其他出库               
            else if (ActType == EnumHuActType.OtherOut)
            {
                List<OTBillInfoQry> vn_OTBillInfoList = new List<OTBillInfoQry>();
                vn_OTBillInfoList = ser.GetOTBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<OTBillInfoQry, AuditBillDetailInfo>(vn_OTBillInfoList);
            }
            //入库
            else if (ActType == EnumHuActType.HuIn)
            {
                List<RKBillInfoQry> vn_RKBillInfoList = new List<RKBillInfoQry>();
                vn_RKBillInfoList = ser.GetRKBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<RKBillInfoQry, AuditBillDetailInfo>(vn_RKBillInfoList);
            }
            //科室请领
            else if (ActType == EnumHuActType.RmApp)
            {
                List<SLBillInfoQry> vn_SLBillInfoList = new List<SLBillInfoQry>();
                vn_SLBillInfoList = ser.GetSLBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<SLBillInfoQry, AuditBillDetailInfo>(vn_SLBillInfoList);
            }
                   //调拨出库           
            else if (ActType == EnumHuActType.HuCHOut)
            {
                // Transfer-out bills (HuCHOut) use the same CK detail query as ordinary outbound
                // bills.
                List<CKBillInfoQry> vn_CKBillInfoList = new List<CKBillInfoQry>();
                vn_CKBillInfoList = ser.GetCKBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<CKBillInfoQry, AuditBillDetailInfo>(vn_CKBillInfoList);
            }
            //切数入库          
            else if (ActType == EnumHuActType.HuSplit)
            {
                List<QSBillInfoQry> vn_QSBillInfoList = new List<QSBillInfoQry>();
                vn_QSBillInfoList = ser.GetQSBillInfoQry(BillId);
                LstNotAuditBillDetail = Service.EmitService.ConvertTo<QSBillInfoQry, AuditBillDetailInfo>(vn_QSBillInfoList);
            }


            // If the type matches no branch, the previous detail list stays in place, but its
            // summary is still recomputed.
            GetDataGridDetailSummary();
        }

        /// <summary>
        /// 审核动作
        /// </summary>
        protected override bool Audit()
        {
            //权限
            if (!IsCanAccessThisModule("库存管理", "单据审核", "审核/维护"))
            {
                // The permission check comes first, so a user without access is refused before any
                // bill is read.
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return false;
            }

            // An ID of 0 counts as no selection.
            if (NotAuditBillInfo == null || NotAuditBillInfo.ID == 0)
            {
                FrmMessageRemind.Show("请选中要审核的单据!", "系统提示");
                return false;
            }
            // HuCHOut bills are routed to HuSplitAuth. Types with no branch here, such as
            // OtherOut, RmApp and HuSplit, leave IsAudit false, so false is returned without a
            // message.
            EnumHuActType ActType = (EnumHuActType)NotAuditBillInfo.LsActType;
            int BillId = NotAuditBillInfo.ID;
            bool IsAudit = false;
            //出库单
            if (ActType == EnumHuActType.HuOut)
            {
                IsAudit = HuOutAuth(BillId);
            }
            //退库单
            else if (ActType == EnumHuActType.RmApplbackOut)
            {
                IsAudit = RmAppBackAuth(BillId);
            }
            //退货单
            else if (ActType == EnumHuActType.HuBackOut)
            {
                IsAudit = HuBackAuth(BillId);
            }
            //报损单
            else if (ActType == EnumHuActType.HuLoseOut)
            {
                IsAudit = HuLoseOutAuth(BillId);
            }
            //入库
            else if (ActType == EnumHuActType.HuIn)
            {
                IsAudit = HuBuyInAuth(BillId);
            }
            //调拨出库          
            else if (ActType == EnumHuActType.HuCHOut)
            {
                IsAudit = HuSplitAuth(BillId);
            }

            // Only a successful audit removes the bill from the grid.
            if (IsAudit)
            {
                RefreshGrid();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        ///  报表打印
        /// </summary>
        protected override void Print()
        {
            // Same guard as Audit, but it returns silently with no message.
            if (NotAuditBillInfo == null || NotAuditBillInfo.ID == 0)
                return;
            EnumHuActType ActType = (EnumHuActType)NotAuditBillInfo.LsActType;
            int BillId = NotAuditBillInfo.ID;
            //出库单
            if (ActType == EnumHuActType.HuOut)
            {
                // Every call passes true, so each report opens in preview.
                CKViewModel.PrintCK(BillId, true);
            }
            //退库单
            else if (ActType == EnumHuActType.RmApplbackOut)
            {
                TKViewModel.PrintTK(BillId, true);
            }
            //退货单
            else if (ActType == EnumHuActType.HuBackOut)
            {
                THViewModel.PrintTH(BillId, true);
            }
            //报损单
            else if (ActType == EnumHuActType.HuLoseOut)
            {
                BSViewModel.PrintBS(BillId, true);
            }
            //报溢入库               
            else if (ActType == EnumHuActType.OtherOut)
            {
                OTViewModel.PrintOT(BillId, true);
            }
            //入库
            else if (ActType == EnumHuActType.HuIn)
            {
                RKViewModel.PrintRK(BillId, true);
            }
            //调拨单
            else if (ActType == EnumHuActType.HuCHOut)
            {
                // Transfer bills print through the local PrintDB instead of another view model.
                PrintDB(BillId, true);
            }
        }
        /// <summary>
        /// Fills the HuOut report with transfer rows from GetRptDBBillInfoQry. The ClinicName
        /// parameter is the location name followed by a fixed title. isPreView chooses between
        /// preview and direct printing.
        /// </summary>
        private void PrintDB(int Billid, bool isPreView)
        {
            List<ReportParameter> reportParameter = new List<ReportParameter>();
            reportParameter.Add(new ReportParameter("ClinicName", UserProfiles.LocationName + "调拨入库单"));
            List<RptCKBillInfoQry> Bills = Service.HuRmBillQuery.GetRptDBBillInfoQry(Billid);
            if (isPreView)
                ReportHelper.PrintPreview("HuOut", Bills, reportParameter);
            else
                ReportHelper.Print("HuOut", Bills, reportParameter);
        }

        /// <summary>
        /// 出库单审核
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        private bool HuOutAuth(int billId)
        {
            // The dialog's close handler sets Tick to 1, which marks the audit as cancelled.
            int Tick=0;
            HuOut Info = new HuOut();
            List<HuOutDtl> DetailInfo = new List<HuOutDtl>();
            // The header is loaded fresh from the database, while the detail lines come from the
            // grid.
            Info = Service.DBClientService.GetModelByID<HuOut>(billId);
           
            DetailInfo = Service.EmitService.ConvertTo<AuditBillDetailInfo, HuOutDtl>(LstNotAuditBillDetail);
            int IsReturn = 1;
            try
            {
               
                    // With no target depot set, the user may turn the bill into a transfer. The
                    // choices are active houses at this location, excluding the bill's own
                    // HouseId.
                    if (Info.DepotId == 0)
                    {
                        List<TempBaseModelInfo> lstTempB = new List<TempBaseModelInfo>();
                        List<BsHouse> ls_BsHouse = Service.DBClientService.GetList<BsHouse>("LocationId=@0 && IsActive", UserProfiles.LocationID).ToList();

                        for (int i = 0; i < ls_BsHouse.Count; i++)
                        {
                            if (Info.HouseId != ls_BsHouse[i].ID)
                            {
                                lstTempB.Add(new TempBaseModelInfo()
                                {
                                    Id = ls_BsHouse[i].ID,
                                    Name = ls_BsHouse[i].Name
                                });
                            }      
                        }
                        ContentSelectionCommandDialog win = new ContentSelectionCommandDialog("系统提示", "如果需要调拨，请选择如下仓库(调拨后，会产生一个新的调拨单据);不需要调拨则取消！", "仓库:", lstTempB);
                        // Confirm sets the chosen house as DepotId and clears both sign flags.
                        // Cancel sets both flags and continues without a transfer. CloseFrm stops
                        // the audit.
                        win.Confirm += delegate()
                        {
                            Info.DepotId = win.HouseId;
                            Info.YFSign = false;
                            Info.IsSign = false;
                            win.Close();
                        };
                        win.Cancel += delegate()
                        {
                            Info.YFSign = true;
                            Info.IsSign = true;
                            win.Close();
                        };
                        //取消
                        win.CloseFrm += delegate()
                        {
                            Tick = 1;
                            win.Close();
                        };
                        // ShowDialog blocks until one of the handlers closes the window, so Tick
                        // and Info are final when the next line runs.
                        win.ShowDialog();
                        if (Tick == 1)
                        {
                            return false;
                        }
                        
                    }
                    // The CK code and HuOut action type go to the shared helper with the flag
                    // true, and isAuth then turns the result into a message.
                    IsReturn = HuRmBillHelper.HuAuthorizeBill<HuOut, HuOutDtl>(Info, DetailInfo, EnumHuRmBillTypeCode.CK, EnumHuActType.HuOut, true, "", IsWzHouse);
                    if (!isAuth(IsReturn))
                        return false;
                
            }
            catch (Exception ex)
            {
                // Any failure, including one from the helper, is shown to the user and reported as
                // a failed audit.
                FrmShowError.Show(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 退库单审核
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        private bool RmAppBackAuth(int billId)
        {
            RmApplback Info = new RmApplback();
            List<RmApplbackDtl> DetailInfo = new List<RmApplbackDtl>();
            Info = Service.DBClientService.GetModelByID<RmApplback>(billId);
            DetailInfo = Service.EmitService.ConvertTo<AuditBillDetailInfo, RmApplbackDtl>(LstNotAuditBillDetail);
            int IsReturn = 1;

            // This routine has no try/catch, so an exception from the helper passes straight out
            // to Audit.
            IsReturn = HuRmBillHelper.HuAuthorizeBill<RmApplback, RmApplbackDtl>(Info, DetailInfo, EnumHuRmBillTypeCode.TK, EnumHuActType.RmApplbackOut, false, "",IsWzHouse);

            if (!isAuth(IsReturn))
                return false;
            else
                return true;
        }

        /// <summary>
        /// 退货单审核
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        private bool HuBackAuth(int billId)
        {
            HuBack Info = new HuBack();
            List<HuBackDtl> DetailInfo = new List<HuBackDtl>();
            Info = Service.DBClientService.GetModelByID<HuBack>(billId);
            DetailInfo = Service.EmitService.ConvertTo<AuditBillDetailInfo, HuBackDtl>(LstNotAuditBillDetail);
            int IsReturn = 1;
            try
            {
                IsReturn = HuRmBillHelper.HuAuthorizeBill<HuBack, HuBackDtl>(Info, DetailInfo, EnumHuRmBillTypeCode.TH, EnumHuActType.HuBackOut, true, "", IsWzHouse);

                if (!isAuth(IsReturn))
                    return false;
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 报损单审核
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        private bool HuLoseOutAuth(int billId)
        {
            HuLose Info = new HuLose();
            List<HuLoseDtl> DetailInfo = new List<HuLoseDtl>();
            Info = Service.DBClientService.GetModelByID<HuLose>(billId);

            DetailInfo = Service.EmitService.ConvertTo<AuditBillDetailInfo, HuLoseDtl>(LstNotAuditBillDetail);
            int IsReturn = 1;
            try
            {
                IsReturn = HuRmBillHelper.HuAuthorizeBill<HuLose, HuLoseDtl>(Info, DetailInfo, EnumHuRmBillTypeCode.BS, EnumHuActType.HuLoseOut, true, "",IsWzHouse);

                if (!isAuth(IsReturn))
                    return false;
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 入库单审核
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        private bool HuBuyInAuth(int billId)
        {
            HuStock Info = new HuStock();
            List<HuStockDtl> DetailInfo = new List<HuStockDtl>();
            Info = Service.DBClientService.GetModelByID<HuStock>(billId);

            DetailInfo = Service.EmitService.ConvertTo<AuditBillDetailInfo,HuStockDtl>(LstNotAuditBillDetail);
            int IsReturn = 1;

            // Like RmAppBackAuth, any exception here leaves this method instead of being shown.
            IsReturn = HuRmBillHelper.HuAuthorizeBill<HuStock, HuStockDtl>(Info, DetailInfo, EnumHuRmBillTypeCode.RK, EnumHuActType.HuIn, false, "",IsWzHouse);
            if (!isAuth(IsReturn))
                return false;
            else return true;
        }

        /// <summary>
        /// 调拨入库单审核
        /// </summary>
        /// <param name="billId">billId</param>
        private bool HuSplitAuth(int billId)
        {
            HuOut Info = new HuOut();
            List<HuOutDtl> DetailInfo = new List<HuOutDtl>();

            Info = Service.DBClientService.GetModelByID<HuOut>(billId);

            DetailInfo = Service.EmitService.ConvertTo<AuditBillDetailInfo, HuOutDtl>(LstNotAuditBillDetail);


            // The source house comes from the bill's HouseId. The target is the house currently
            // being browsed (HoueseID), found in LstBsHouse.
            BsHouse Houses = Service.DBClientService.GetModelByID<BsHouse>(Info.HouseId);
            // Builds the description passed to the helper, naming the source house and then the
            // target house.
            string strStorageType = "调拨入库：由仓库【" + Houses.Name + "】调入【" + LstBsHouse.Find(m => m.ID == HoueseID).Name + "】";
            int IsReturn = 1;

            // Audits the outbound bill as an incoming transfer, using the QC code with the HuCHOut
            // action type and the flag false.
            IsReturn = HuRmBillHelper.HuAuthorizeBill<HuOut, HuOutDtl>(Info, DetailInfo, EnumHuRmBillTypeCode.QC, EnumHuActType.HuCHOut, false, strStorageType, IsWzHouse);
            if (!isAuth(IsReturn))
                return false;
            else return true;
        }
        
        /// <summary>
        /// Turns the helper's return code into a result: 1 means success with a message, and -1000
        /// means insufficient stock with a message. -1 and any other value return false with no
        /// message.
        /// </summary>
        private bool isAuth(int intRetrun)
        {
            if (intRetrun == 1)
            {                
                FrmMessageRemind.Show("审核成功！", "系统提示");
                return true;
            }
            else if (intRetrun == -1000)
            {
                FrmMessageRemind.Show("审核失败，库存不足！", "系统提示");
                return false;
            }
            else if (intRetrun == -1)
            {
                return false;
            }
            return false;

        }

    }
}
