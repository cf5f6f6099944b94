using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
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
            BillMainInfo = new HuOtherIn();
            LstBillInfoQuery = new List<OTBillInfoQry>();
            GetDataGridSummary();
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
