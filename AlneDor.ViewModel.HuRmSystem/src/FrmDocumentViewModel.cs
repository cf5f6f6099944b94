/*
 * Drives the storehouse bill-audit screen. It lists the unaudited bills for the current location
 * and house, keeping those whose Type is an outbound or inbound audit bill. It makes the first one
 * the selected bill, shows that bill's detail rows, and approves or prints the selected bill.
 * Refresh queries on a background task and applies the filtered list on the UI thread.
 * SetLstNotAuditBillDetail fills TBillDetailList for NotAuditBillInfo according to its LsActType.
 * Audit sends the selected bill to one approval method per type, and each method submits the
 * header with TBillDetailList converted to that type's detail entity, so the detail rows on screen
 * must belong to the selected bill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AlneDor.IServices.HuRmSystem;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseForm.ViewModel;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.Parameter;


//===================================
// 文件名：FrmDocument_Auth_ViewModel.cs
// 文件功能描述：音药房窗口(单据审核)
//===================================
namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// Header rows are uspSelectHuNotAuthorizeQry items in TNotAuditBillList; detail rows are
    /// AuditBillDetailInfo items in TBillDetailList, whichever query they were read from.
    /// </summary>
    public class FrmDocumentViewModel : SHViewModel<uspSelectHuNotAuthorizeQry, AuditBillDetailInfo>
    {
        #region 字段、属性

        public FrmDocumentViewModel()
        {
            this.AuditTypeEnum = AuditTypeEnum.HuAudit;

        }

        /// <summary>
        /// 选中第一行
        /// </summary>
        public Action SelectFirstItem { get; set; }

        #endregion

        #region 公共、内部方法
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadDataExcute()
        {
            // Refresh starts a task and returns at once, so the list and selection change only
            // after this call has returned.
            Refresh();
        }


        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Assigned after base.InitCommand, so this is the RefreshCommand that stays bound.
            RefreshCommand = new ViewModelCommand((obj) =>
            {
                Refresh();
            });
        }

        /// <summary>
        /// 设置基础字典
        /// </summary>
        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // HuSplitAuth later looks up the current house's name in this list by HoueseID.
            BsHouseList = GetBsHouseList();
        }


        /// <summary>
        /// 搜索仓库中的信息
        /// </summary>
        public override void SearchHouseListCommandExcute()
        {
            //设置详细值为空
            NotAuditBillInfo = null;
            // This is the synchronous search: unlike Refresh, it clears the selection and the
            // details and selects nothing, and it keeps only rows whose Type equals the name of
            // either audit-bill enum value.
            TNotAuditBillList = Config.Service.HuRmBillQuery.GetUspSelectHuNotAuthorize(UserProfiles.LocationID, HoueseID)
                .Where(t => t.Type == EnumHuActTypeName.出库审核单.ToString() || t.Type == EnumHuActTypeName.入库审核单.ToString()).ToList();
            // An empty result is stored as null; both summaries and LoadGridDetail treat null and
            // empty the same (zero rows).
            if (TNotAuditBillList.Count == INT_0)
                TNotAuditBillList = null;
            TBillDetailList = null;
            GetDataGridSummary();
            GetDataGridDetailSummary();
        }
        /// <summary>
        /// 刷新
        /// </summary>
        protected override void Refresh()
        {
            // The service call runs off the UI thread; the task is not awaited, so callers
            // continue before the list is replaced.
            Task task = Task.Factory.StartNew(() =>
            {
                List<uspSelectHuNotAuthorizeQry> list = Config.Service.HuRmBillQuery.GetUspSelectHuNotAuthorize(UserProfiles.LocationID, this.HoueseID);
                // A null result leaves the previous list, selection and summaries exactly as they
                // were.
                if (list == null) return;
                // Bound properties and SelectFirstItem are touched only inside this dispatcher
                // callback, which receives the fetched list as vnList.
                DispatcherHelper.CheckBeginInvokeOnUI<List<uspSelectHuNotAuthorizeQry>>((vnList) =>
                {
                    // Same Type filter as the search, but here an empty result stays an empty list
                    // rather than null.
                    TNotAuditBillList = vnList.Where(t => t.Type == EnumHuActTypeName.出库审核单.ToString() ||
                        t.Type == EnumHuActTypeName.入库审核单.ToString()).ToList();
                    GetDataGridSummary();
                    // Order matters: the header summary is built first, then LoadGridDetail picks
                    // the first bill, and SelectFirstItem runs last so the view selects a row of
                    // the list just set.
                    LoadGridDetail();

                    if (SelectFirstItem != null)
                    {
                        SelectFirstItem();
                    }
                }, list);
            });
        }
        /// <summary>
        /// 加载dataGrid
        /// </summary>
        private void LoadGridDetail()
        {
            // No bills: clear both the selection and the detail rows so nothing stale remains.
            if (TNotAuditBillList == null || TNotAuditBillList.Count == INT_0)
            {
                NotAuditBillInfo = null;
                TBillDetailList = null;
            }
            else
            {
                NotAuditBillInfo = TNotAuditBillList.FirstOrDefault();
            }
            GetDataGridDetailSummary();
        }

        /// <summary>
        /// 获取传入集合的汇总信息
        /// </summary>
        private void GetDataGridSummary()
        {
            // Example: two bills with StockTotle 10 and 5 and RetailTotle 12 and 7 give Rows 2,
            // StockTotal 15, RetailTotal 19.
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (TNotAuditBillList == null || TNotAuditBillList.Count == INT_0)
            {
                dataGridSummary.RetailTotal = INT_0;
                dataGridSummary.StockTotal = INT_0;
                dataGridSummary.Rows = INT_0;
            }
            else
            {
                dataGridSummary.Rows = TNotAuditBillList.Count();
                dataGridSummary.StockTotal = TNotAuditBillList.Sum(m => m.StockTotle);
                dataGridSummary.RetailTotal = TNotAuditBillList.Sum(m => m.RetailTotle);
            }

            // Setting null before the new object means the bound view sees the property change on
            // every call.
            DataGridSummary = null;
            DataGridSummary = dataGridSummary;
        }
        /// <summary>
        /// 获取传入汇总小金额
        /// </summary>
        private void GetDataGridDetailSummary()
        {
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (TBillDetailList == null || TBillDetailList.Count == INT_0)
            {
                dataGridSummary.RetailTotal = INT_0;
                dataGridSummary.StockTotal = INT_0;
                dataGridSummary.Rows = INT_0;
            }
            else
            {
                dataGridSummary.Rows = TBillDetailList.Count();
                // Detail summary sums TotalRetail and TotalPrice, unlike the header summary, which
                // uses RetailTotle and StockTotle.
                dataGridSummary.RetailTotal = TBillDetailList.Sum(m => m.TotalRetail);
                dataGridSummary.StockTotal = TBillDetailList.Sum(m => m.TotalPrice);
            }
            DataGridDetailSummary = null;
            DataGridDetailSummary = dataGridSummary;
        }

        /// <summary>
        /// 刷新左边的表格
        /// </summary>
        private void RefreshGrid()
        {
            // Remove edits the list object in place, so the same reference is set back through
            // null below; that way the property reports a new value and the grid reloads.
            TNotAuditBillList.Remove(NotAuditBillInfo);
            List<uspSelectHuNotAuthorizeQry> sourceList = TNotAuditBillList;
            TNotAuditBillList = null;
            TNotAuditBillList = sourceList;
            GetDataGridSummary();
            // After the approved bill is gone, the next first bill becomes selected, or everything
            // clears if none are left.
            LoadGridDetail();
            if (SelectFirstItem != null)
            {
                SelectFirstItem();
            }
        }

        /// <summary>
        /// 【单据类型：1入库单，5出库单，2退库单，3报损单，6申领单，9院内退药单，12系统初始化单，10调拨单，11 调拨出库】
        /// </summary>
        protected override void SetLstNotAuditBillDetail()
        {
            // With nothing selected, TBillDetailList and its summary are left untouched.
            if (NotAuditBillInfo == null)
                return;
            // LsActType is cast straight to HuActTypeEnum; the numeric codes in the summary above
            // are the values the cases match.
            HuActTypeEnum hno = (HuActTypeEnum)NotAuditBillInfo.LsActType;
            int billID = NotAuditBillInfo.ID;
            IHuRmBillQueryService huRmBillQueryService = Service.HuRmBillQuery.Instance;
            switch (hno)
            {
                case HuActTypeEnum.出库单://5出库单
                    List<CKBillInfoQry> ckDetailList = new List<CKBillInfoQry>();
                    ckDetailList = huRmBillQueryService.GetCKBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<CKBillInfoQry, AuditBillDetailInfo>(ckDetailList);
                    break;
                case HuActTypeEnum.退库单://2退库单
                    List<THBillInfoQry> thDetailList = new List<THBillInfoQry>();
                    thDetailList = huRmBillQueryService.GetTHBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<THBillInfoQry, AuditBillDetailInfo>(thDetailList);
                    break;
                case HuActTypeEnum.院内退药单://9院内退药单
                    TBillDetailList = Service.EmitService.ConvertTo<TKBillInfoQry, AuditBillDetailInfo>(huRmBillQueryService.GetTKBillInfoQry(billID));
                    break;
                case HuActTypeEnum.报损报溢://3报损报溢单
                    List<BSBillInfoQry> bsDetailList = new List<BSBillInfoQry>();
                    bsDetailList = huRmBillQueryService.GetBSBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<BSBillInfoQry, AuditBillDetailInfo>(bsDetailList);
                    break;
                case HuActTypeEnum.入库单://1入库单
                    List<RKBillInfoQry> rkDetailList = new List<RKBillInfoQry>();
                    rkDetailList = huRmBillQueryService.GetRKBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<RKBillInfoQry, AuditBillDetailInfo>(rkDetailList);
                    break;
                case HuActTypeEnum.申领单://6申领单
                    List<SLBillInfoQry> slDetailList = new List<SLBillInfoQry>();
                    slDetailList = huRmBillQueryService.GetSLBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<SLBillInfoQry, AuditBillDetailInfo>(slDetailList);
                    break;
                // A transfer-in bill reads the outbound (CK) detail query, the same as an outbound
                // bill, which fits HuSplitAuth loading it as a HuOut.
                case HuActTypeEnum.调拨入库:
                    List<CKBillInfoQry> ckDoutBoundDetailList = new List<CKBillInfoQry>();
                    ckDoutBoundDetailList = huRmBillQueryService.GetCKBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<CKBillInfoQry, AuditBillDetailInfo>(ckDoutBoundDetailList);
                    break;
                // Transfer-out reads the QS detail query; Audit has no case for this type.
                case HuActTypeEnum.调拨出库:
                    List<QSBillInfoQry> qsBillDetailList = new List<QSBillInfoQry>();
                    qsBillDetailList = huRmBillQueryService.GetQSBillInfoQry(billID);
                    TBillDetailList = Service.EmitService.ConvertTo<QSBillInfoQry, AuditBillDetailInfo>(qsBillDetailList);
                    break;
            }

            // Any type with no case leaves TBillDetailList unchanged, but the detail summary is
            // still recomputed from it.
            GetDataGridDetailSummary();
        }

        /// <summary>
        /// 库中的审核
        /// </summary>
        protected override bool Audit()
        {

            // The permission check comes first; on refusal it returns false without touching the
            // selection.
            if (!IsCanAccessThisModule("库存管理", "单据审核", "审核/维护")) return false;
            if (NotAuditBillInfo == null || NotAuditBillInfo.ID == INT_0)
            {
                FrmMessageRemind.Show("请选中要审核的单据!", "系统提示");
                return false;
            }
            HuActTypeEnum hno = (HuActTypeEnum)NotAuditBillInfo.LsActType;
            int billID = NotAuditBillInfo.ID;
            bool rtnFlag = false;
            // Only six types have an approval path; 申领单, 调拨出库 and any other value leave rtnFlag
            // false, so Audit returns false with no message.
            switch (hno)
            {
                case HuActTypeEnum.出库单://5出库单
                    rtnFlag = HuOutAuth(billID);
                    break;
                case HuActTypeEnum.院内退药单://9院内退药单
                    rtnFlag = RmAppBackAuth(billID);
                    break;
                case HuActTypeEnum.退库单://2退库单
                    rtnFlag = HuBackAuth(billID);
                    break;
                case HuActTypeEnum.报损报溢://3报损报溢单
                    rtnFlag = HuLoseOutAuth(billID);
                    break;
                case HuActTypeEnum.入库单://1入库单
                    rtnFlag = HuBuyInAuth(billID);
                    break;
                case HuActTypeEnum.调拨入库://10调拨单
                    rtnFlag = HuSplitAuth(billID);
                    break;
            }
            if (rtnFlag)
            {
                // Only a successful approval removes the bill from the list and moves the
                // selection on.
                this.RefreshGrid();
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            // Printing needs a selected bill with a non-zero ID; otherwise nothing happens.
            if (NotAuditBillInfo == null || NotAuditBillInfo.ID == INT_0)
                return;
            HuActTypeEnum hno = (HuActTypeEnum)NotAuditBillInfo.LsActType;
            int billID = NotAuditBillInfo.ID;
            // Every branch passes true, so printing always opens a preview; types other than these
            // three print nothing.
            switch (hno)
            {
                case HuActTypeEnum.出库单:      
                    FrmOutBoundViewModel.PrintCK(billID, true);
                    break;
                case HuActTypeEnum.入库单://1入库单
                    FrmStorageViewModel.PrintRKBill(billID, true);
                    break;
                case HuActTypeEnum.调拨入库:
                    this.PrintDB(billID, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 打印调拨入库
        /// </summary>
        /// <param name="Billid">單據ID</param>
        /// <param name="isPreView">預覽</param>
        private void PrintDB(int Billid, bool isPreView)
        {
            List<ReportParameter> p = new List<ReportParameter>();
            // The report title is the location name followed by the transfer-in bill label.
            p.Add(new ReportParameter("ClinicName", UserProfiles.LocationName + "调拨入库单"));

            // The transfer rows are RptCKBillInfoQry items and use the same "HuOut" report layout
            // as outbound bills.
            List<RptCKBillInfoQry> list = Service.HuRmBillQuery.GetRptDBBillInfoQry(Billid);
            if (isPreView)
            {
                ReportHelper.PrintPreview("HuOut", list, p);
            }
            else
            {
                ReportHelper.Print("HuOut", list, p);
            }
        }
        /// <summary>
        /// 出库审核
        /// </summary>
        /// <returns></returns>
        private bool HuOutAuth(int billId)
        {
            // Tick becomes INT_ONE only when the destination dialog is closed through its window;
            // Confirm and Cancel leave it at INT_0.
            int Tick = INT_0;//点击取消0;关闭窗口1
            HuOut houtBillInfo = new HuOut();
            List<HuOutDtl> houtBillDetailList = new List<HuOutDtl>();
            houtBillInfo = Service.DBClientService.GetModelByID<HuOut>(billId);
            IEmitService emitService = Service.EmitService.Instance;
            // The detail rows submitted are the ones currently on screen in TBillDetailList, not
            // re-read from the bill.
            houtBillDetailList = emitService.ConvertTo<AuditBillDetailInfo, HuOutDtl>(TBillDetailList);
            int intReturn = INT_ONE;

            try
            {
                // A DepotId of zero means the outbound bill has no destination, so the user is
                // asked whether to transfer to another house.
                if (houtBillInfo.DepotId == INT_0)
                {
                    List<TempBaseModelInfo> depotList = new List<TempBaseModelInfo>();
                    List<BsHouse> locationHouses = Service.DBClientService.GetList<BsHouse>("LocationId=@0 && IsActive", new object[] { UserProfiles.LocationID }).ToList();
                    int iCount = locationHouses.Count;
                    // Offers every active house at this location except the bill's own. Example:
                    // houses 1, 2 and 3 with HouseId 2 list houses 1 and 3.
                    for (int i = 0; i < iCount; i++)
                    {
                        if (houtBillInfo.HouseId != locationHouses[i].ID)
                        {
                            depotList.Add(new TempBaseModelInfo() { Id = locationHouses[i].ID, Name = locationHouses[i].Name });
                        }
                    }
                    ContentSelectionCommandDialog win = new ContentSelectionCommandDialog("系统提示", "如果需要调拨，请选择如下仓库(调拨后，会产生一个新的调拨单据);不需要调拨则取消！", "仓库:", depotList);
                    // Confirm stores the chosen house as DepotId and clears both sign flags; per
                    // the prompt, this approval then yields a new transfer bill.
                    win.Confirm += () =>
                    {
                        houtBillInfo.DepotId = win.HouseId;
                        houtBillInfo.YFSign = false;
                        houtBillInfo.IsSign = false;
                        win.Close();
                    };

                    // Cancel keeps DepotId at zero, sets both sign flags and continues approving
                    // as a plain outbound bill.
                    win.Cancel += () =>
                    {
                        houtBillInfo.YFSign = true;
                        houtBillInfo.IsSign = true;
                        win.Close();
                    };

                    // Closing the window by other means marks the approval as abandoned.
                    win.CloseFrm += () =>
                    {
                        Tick = INT_ONE;
                        win.Close();
                    };
                    win.ShowDialog();
                    // An abandoned dialog returns false before anything is submitted, with no
                    // message.
                    if (Tick == INT_ONE)
                    {
                        return false;
                    }
                }
                // The header passed here carries any DepotId and sign flags set by the dialog.
                intReturn = Config.Business.HuRmBillHelper.HuAuthorizeBill<HuOut, HuOutDtl>(houtBillInfo, houtBillDetailList, HuRmBillTypeCodeEnum.出库单, HuActTypeEnum.出库单, true, string.Empty, this.IsWzHouse);
                if (!isAuth(intReturn))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception is shown to the user and the approval counts as failed.
                FrmShowError.Show(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 院內退藥審核
        /// </summary>
        /// <returns></returns>
        private bool RmAppBackAuth(int billId)
        {
            RmApplback rmApplbackBillInfo = new RmApplback();
            List<RmApplbackDtl> rmApplbackBillDetailList = new List<RmApplbackDtl>();
            rmApplbackBillInfo = Service.DBClientService.GetModelByID<RmApplback>(billId);
            IEmitService emitService = Service.EmitService.Instance;
            rmApplbackBillDetailList = emitService.ConvertTo<AuditBillDetailInfo, RmApplbackDtl>(TBillDetailList);
            int intReturn = INT_ONE;
            // This path has no try/catch, so a failure inside HuAuthorizeBill propagates out of
            // Audit.
            intReturn = Config.Business.HuRmBillHelper.HuAuthorizeBill<RmApplback, RmApplbackDtl>(rmApplbackBillInfo, rmApplbackBillDetailList, HuRmBillTypeCodeEnum.院内退药单, HuActTypeEnum.院内退药单, false, string.Empty, this.IsWzHouse);
            if (!isAuth(intReturn))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 退库审核
        /// </summary>
        /// <returns></returns>
        private bool HuBackAuth(int billId)
        {
            HuBack huBackBillInfo = new HuBack();
            List<HuBackDtl> huBackBillDetailList = new List<HuBackDtl>();
            huBackBillInfo = Service.DBClientService.GetModelByID<HuBack>(billId);
            IEmitService emitService = Service.EmitService.Instance;
            huBackBillDetailList = emitService.ConvertTo<AuditBillDetailInfo, HuBackDtl>(TBillDetailList);
            int intReturn = INT_ONE;
            try
            {
                // Any exception is shown to the user and the approval counts as failed; the list
                // is not refreshed.
                intReturn = Config.Business.HuRmBillHelper.HuAuthorizeBill<HuBack, HuBackDtl>(huBackBillInfo, huBackBillDetailList, HuRmBillTypeCodeEnum.退库单, HuActTypeEnum.退库单, true, string.Empty, this.IsWzHouse);
                if (!isAuth(intReturn))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 报损审核
        /// </summary>
        /// <returns></returns>
        private bool HuLoseOutAuth(int billId)
        {
            HuLose huLoseOutBillInfo = new HuLose();
            List<HuLoseDtl> huLoseOutBillDetailList = new List<HuLoseDtl>();
            huLoseOutBillInfo = Service.DBClientService.GetModelByID<HuLose>(billId);
            IEmitService emitService = Service.EmitService.Instance;
            huLoseOutBillDetailList = emitService.ConvertTo<AuditBillDetailInfo, HuLoseDtl>(TBillDetailList);
            int intReturn = INT_ONE;
            try
            {
                intReturn = Config.Business.HuRmBillHelper.HuAuthorizeBill<HuLose, HuLoseDtl>(huLoseOutBillInfo, huLoseOutBillDetailList, HuRmBillTypeCodeEnum.报损报溢单, HuActTypeEnum.报损报溢, true, string.Empty, this.IsWzHouse);
                if (!isAuth(intReturn))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 入库审核
        /// </summary>
        /// <returns></returns>
        private bool HuBuyInAuth(int billId)
        {
            HuStock huStockBillInfo = new HuStock();
            List<HuStockDtl> huStockBillDetailList = new List<HuStockDtl>();
            huStockBillInfo = Service.DBClientService.GetModelByID<HuStock>(billId);
            IEmitService emitService = Service.EmitService.Instance;
            huStockBillDetailList = emitService.ConvertTo<AuditBillDetailInfo, HuStockDtl>(TBillDetailList);
            int intReturn = INT_ONE;
            // Like RmAppBackAuth, this path has no try/catch around the approval call.
            intReturn = Config.Business.HuRmBillHelper.HuAuthorizeBill<HuStock, HuStockDtl>(huStockBillInfo, huStockBillDetailList, HuRmBillTypeCodeEnum.购入入库单, HuActTypeEnum.入库单, false, string.Empty, this.IsWzHouse);
            if (!isAuth(intReturn))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 调拨审核
        /// </summary>
        /// <param name="billId"></param>
        /// <returns></returns>
        private bool HuSplitAuth(int billId)
        {
            //出库信息model
            HuOut outCk = new HuOut();
            List<HuOutDtl> outCkDtlList = new List<HuOutDtl>();
            outCk = Service.DBClientService.GetModelByID<HuOut>(billId);
            IEmitService emitService = Service.EmitService.Instance;
            outCkDtlList = emitService.ConvertTo<AuditBillDetailInfo, HuOutDtl>(TBillDetailList);
            // The source house is read from the stored header's HouseId; the target name comes
            // from BsHouseList entry matching the screen's HoueseID.
            BsHouse fromHouse = Service.DBClientService.GetModelByID<BsHouse>(outCk.HouseId);
            // Example: source house "A" and current house "B" give the remark "调拨入库：由仓库【A】调入【B】".
            string remark = string.Format("调拨入库：由仓库【{0}】调入【{1}】", fromHouse.Name,
                this.BsHouseList.Find(m => m.ID == this.HoueseID).Name);
            int intReturn = INT_ONE;

            intReturn = Config.Business.HuRmBillHelper.HuAuthorizeBill<HuOut, HuOutDtl>(outCk, outCkDtlList, HuRmBillTypeCodeEnum.调拨单, HuActTypeEnum.调拨入库, false, remark, this.IsWzHouse);
            if (!isAuth(intReturn))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 审核返回值
        /// </summary>
        /// <param name="intRetrun"></param>
        /// <returns></returns>
        private bool isAuth(int intRetrun)
        {
            // INT_ONE is the only success code and shows a success message. -1000 shows an
            // insufficient-stock message, and INT_MINUS_ONE or any other code returns false
            // silently.
            if (intRetrun == INT_ONE)
            {
                FrmMessageRemind.Show("审核成功！", "系统提示");
                return true;
            }
            else if (intRetrun == -1000)
            {
                FrmMessageRemind.Show("审核失败，库存不足！", "系统提示");
                return false;
            }
            else if (intRetrun == INT_MINUS_ONE)
            {
                return false;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
