using System.Collections.Generic;
using System.Linq;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Reports;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 其他入库单视图模型
    /// </summary>
    public class OTViewModel : HuRmBillViewModel<HuOtherIn, HuOtherInDtl, OTBillInfoQry>
    {
        public OTViewModel()
        {
            BillType = EnumHuRmBillTypeCode.OT;
            ActType = EnumHuActType.In;
            IsOutBill = false;
            IsAutoAudit = GetIsAutoAudit();
        }

        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            LoadMaxBillInfo();
        }

        protected override void LoadBillQueryInfo()
        {
            LstBillInfoQuery = HuRmBillQuery.Instance.GetOTBillInfoQry(BillID);
            GetDataGridSummary();
            SetFocusOn();
        }

        protected override void InitialBillInfo()
        {
            BillMainInfo = new HuOtherIn() { HouseId = HoueseID };
            LstBillInfoQuery = new List<OTBillInfoQry>();
            GetDataGridSummary();
        }

        /// <summary>
        /// 物品控件选中的物品加入明细
        /// </summary>
        protected override void SetBillQueryInfo(BsItemControl sender)
        {
            uspBsItemSelectQry item = sender.SelectBsItemInfo;
            AddBillQueryInfo(new OTBillInfoQry() { ItemId = item.ID, ItemName = item.Name, Spec = item.Spec, UnitId = item.UnitDiagId, UnitName = item.UnitDiagName, StockPrice = item.StockPriceKc, RetailPrice = item.RetailPriceKc });
        }

        /// <summary>
        /// 物品树的物品加入明细，单位与价格取自物品的单位与药品信息
        /// </summary>
        protected override void LstBillInfoQueryAdd(BsItem info)
        {
            BsUnit unit = DBClientService.GetModelByID<BsUnit>(info.UnitDiagId);
            BsItemDrug drug = DBClientService.GetList<BsItemDrug>("ItemId=@0", new object[] { info.ID }).FirstOrDefault() ?? new BsItemDrug();
            AddBillQueryInfo(new OTBillInfoQry() { ItemId = info.ID, ItemName = info.Name, Spec = info.Spec, UnitId = info.UnitDiagId, UnitName = unit?.Name, StockPrice = drug.StockPriceKc, RetailPrice = drug.RetailPriceKc });
        }

        /// <summary>
        /// 加入明细行：生产日期为当天，有效期一年
        /// </summary>
        private void AddBillQueryInfo(OTBillInfoQry info)
        {
            info.ProduceDate = ServerTime.Date;
            info.LimitDate = ServerTime.AddYears(1).Date;
            BillQueryInfo = info;
            LstBillInfoQuery = new List<OTBillInfoQry>(LstBillInfoQuery) { info };
            GetDataGridSummary();
        }

        /// <summary>
        /// 保存前检查：每行须有物品，数量须大于零，失效期不早于生产日期（同入库单、物品入库）
        /// </summary>
        protected override bool CheckValidate()
        {
            foreach (OTBillInfoQry item in LstBillInfoQuery)
            {
                if (item.ItemId <= 0)
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                if (item.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                if (item.ProduceDate > item.LimitDate)
                {
                    FrmMessageRemind.Show("失效期不能小于生产日期！", "系统提示");
                    return false;
                }
            }
            return true;
        }

        protected override void Print()
        {
            base.Print();
            PrintOT(BillID, true);
        }

        /// <summary>
        /// 打印其他入库单
        /// </summary>
        public static void PrintOT(int Billid, bool isPreView)
        {
            if (Billid == 0)
                return;
            List<ReportParameter> parameters = new List<ReportParameter>();
            parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            List<OTBillInfoQry> billInfos = HuRmBillQuery.Instance.GetOTBillInfoQry(Billid);
            if (isPreView)
                ReportHelper.PrintPreview("HuOtherIn", billInfos, parameters);
            else
                ReportHelper.Print("HuOtherIn", billInfos, parameters);
        }
    }
}
