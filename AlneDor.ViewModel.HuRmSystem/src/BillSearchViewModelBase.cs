using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 单据查询界面基类：按单据类型、日期与单号列出库房单据，选中单据显示其明细
    /// </summary>
    public class BillSearchViewModelBase : HuRmViewModelBase
    {
        private int _billTypeId;
        private int _listedTypeId;
        private string _billNo = string.Empty;
        private List<AuditBillDetailInfo> _lstBillDetail;

        /// <summary>
        /// 单据类型（值为单据查询的类型：1入库，2出库）
        /// </summary>
        public List<KeyValuePair<int, string>> LstBillType { get; set; }

        /// <summary>
        /// 单据类型（同LstBillType）
        /// </summary>
        public List<KeyValuePair<int, string>> BillTypeList
        {
            get { return LstBillType; }
            set { LstBillType = value; }
        }

        /// <summary>
        /// 查询的单据类型
        /// </summary>
        public int BillTypeId
        {
            get { return _billTypeId; }
            set { SetProperty(ref _billTypeId, value); }
        }

        /// <summary>
        /// 查询的单号（含此文字）
        /// </summary>
        public string BillNo
        {
            get { return _billNo; }
            set { SetProperty(ref _billNo, value); }
        }

        /// <summary>
        /// 选中单据的明细
        /// </summary>
        public List<AuditBillDetailInfo> LstBillDetail
        {
            get { return _lstBillDetail; }
            set { SetProperty(ref _lstBillDetail, value); }
        }

        /// <summary>
        /// 选中单据
        /// </summary>
        public ICommand SelectionChangedCommand { get; private set; }

        /// <summary>
        /// 清空物品控件
        /// </summary>
        public Action ReSetubsItem { private get; set; }

        /// <summary>
        /// 返回上一界面
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        public BillSearchViewModelBase()
        {
            BeginTime = ServerTime.Date.AddDays(-QUERY_SEVEN_DAY);
            EndTime = ServerTime;
            BillTypeId = 1;
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            SelectionChangedCommand = new ViewModelCommand(parameter => SelectionChanged(parameter as BillInfoBase));
        }

        /// <summary>
        /// 初始化物品控件
        /// </summary>
        public void InitItemControl(BsItemControl ubsItem)
        {
            ubsItem.IsCode = true;
            ubsItem.LsRpType = _bsItemLsRpType;
            ubsItem.Name = "ubsItemID";
            ubsItem.SelectBsItemInfo = null;
        }

        /// <summary>
        /// 查询：本库房在日期内（含结束日）的该类单据，有单号时只取含单号的
        /// </summary>
        protected override void Search()
        {
            List<BillInfoBase> lst = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), BeginTime.Date, EndTime.Date.AddDays(1), BillTypeId) ?? new List<BillInfoBase>();
            if (!string.IsNullOrWhiteSpace(BillNo))
                lst = lst.FindAll(t => t.BillId != null && t.BillId.Contains(BillNo.Trim()));
            QueryBillInfo = lst;
            _listedTypeId = BillTypeId;
            LstBillDetail = null;
        }

        /// <summary>
        /// 选中单据：入库单、出库单显示明细
        /// </summary>
        private void SelectionChanged(BillInfoBase bill)
        {
            if (bill == null)
            {
                LstBillDetail = null;
                return;
            }
            string billNo = bill.BillId.Trim();
            if (_listedTypeId == 1)
            {
                HuStock stock = DBClientService.GetList<HuStock>("BillNo =@0", billNo).FirstOrDefault();
                LstBillDetail = stock == null ? null : Config.Service.EmitService.ConvertTo<RKBillInfoQry, AuditBillDetailInfo>(HuRmBillQuery.GetRKBillInfoQry(stock.ID));
            }
            else if (_listedTypeId == 2)
            {
                HuOut huOut = DBClientService.GetList<HuOut>("BillNo =@0", billNo).FirstOrDefault();
                LstBillDetail = huOut == null ? null : Config.Service.EmitService.ConvertTo<CKBillInfoQry, AuditBillDetailInfo>(HuRmBillQuery.GetCKBillInfoQry(huOut.ID));
            }
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        protected override void Previous()
        {
            BillNo = string.Empty;
            QueryBillInfo = new List<BillInfoBase>();
            LstBillDetail = null;
            if (ReSetubsItem != null)
                ReSetubsItem();
        }

        protected override void End()
        {
            if (ReturnPrewWindow != null)
                ReturnPrewWindow();
        }
    }
}
