using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 单据审核界面基类：所选库房的未审核单据、选中单据的明细及两者的合计
    /// </summary>
    /// <typeparam name="TBill">未审核单据</typeparam>
    /// <typeparam name="TDetail">单据明细</typeparam>
    public class SHViewModel<TBill, TDetail> : HuRmViewModelBase
        where TBill : class
        where TDetail : class
    {
        private TBill _notAuditBillInfo;
        private List<TBill> _lstNotAuditBill;
        private List<TDetail> _lstNotAuditBillDetail;
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        private DataGridSummary _dataGridDetailSummary = new DataGridSummary();

        /// <summary>
        /// 审核类型
        /// </summary>
        protected EnumAuditType AuditType { get; set; }

        /// <summary>
        /// 审核类型（新写法）
        /// </summary>
        protected AuditTypeEnum AuditTypeEnum { get; set; }

        /// <summary>
        /// 选中的未审核单据（选中即装载其明细，审核按明细进行）
        /// </summary>
        public TBill NotAuditBillInfo
        {
            get { return _notAuditBillInfo; }
            set { if (SetProperty(ref _notAuditBillInfo, value)) SetLstNotAuditBillDetail(); }
        }

        /// <summary>
        /// 未审核单据
        /// </summary>
        public List<TBill> LstNotAuditBill
        {
            get { return _lstNotAuditBill; }
            set { SetProperty(ref _lstNotAuditBill, value); }
        }

        /// <summary>
        /// 未审核单据（同LstNotAuditBill）
        /// </summary>
        public List<TBill> TNotAuditBillList
        {
            get { return LstNotAuditBill; }
            set { LstNotAuditBill = value; }
        }

        /// <summary>
        /// 选中单据的明细
        /// </summary>
        public List<TDetail> LstNotAuditBillDetail
        {
            get { return _lstNotAuditBillDetail; }
            set { SetProperty(ref _lstNotAuditBillDetail, value); }
        }

        /// <summary>
        /// 选中单据的明细（同LstNotAuditBillDetail）
        /// </summary>
        public List<TDetail> TBillDetailList
        {
            get { return LstNotAuditBillDetail; }
            set { LstNotAuditBillDetail = value; }
        }

        /// <summary>
        /// 单据合计
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            set { SetProperty(ref _dataGridSummary, value); }
        }

        /// <summary>
        /// 明细合计
        /// </summary>
        public DataGridSummary DataGridDetailSummary
        {
            get { return _dataGridDetailSummary; }
            set { SetProperty(ref _dataGridDetailSummary, value); }
        }

        /// <summary>
        /// 查询所选库房的未审核单据
        /// </summary>
        public ICommand SearchHouseListCommand { get; private set; }

        protected override void InitCommand()
        {
            base.InitCommand();
            SearchHouseListCommand = new ViewModelCommand(parameter => SearchHouseListCommandExcute());
        }

        /// <summary>
        /// 查询所选库房的未审核单据
        /// </summary>
        public virtual void SearchHouseListCommandExcute()
        {
        }

        /// <summary>
        /// 装载选中单据的明细
        /// </summary>
        protected virtual void SetLstNotAuditBillDetail()
        {
        }
    }
}
