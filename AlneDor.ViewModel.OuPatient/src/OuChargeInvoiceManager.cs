namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊收费发票相关视图模型管理：各界面共用的视图模型，首次取用时创建
    /// </summary>
    public class OuChargeInvoiceManager : ViewModelManagerBase<OuChargeInvoiceManager>
    {
        private OuChargeInvoiceManager()
        {
        }

        private FrmInvoiceViewModel _frmInvoiceViewModel;
        /// <summary>发票号</summary>
        public FrmInvoiceViewModel FrmInvoiceViewModel
        {
            get { return _frmInvoiceViewModel ?? (_frmInvoiceViewModel = Create(new FrmInvoiceViewModel())); }
        }

        private FrmNewistallyViewModel _frmNewistallyViewModel;
        /// <summary>收费明细</summary>
        public FrmNewistallyViewModel FrmNewistallyViewModel
        {
            get { return _frmNewistallyViewModel ?? (_frmNewistallyViewModel = Create(new FrmNewistallyViewModel())); }
        }

        private FrmChargeInvoViewModel _frmChargeInvoViewModel;
        /// <summary>收费弹窗（欠款管理的结算在打开前把收费信息发给它）</summary>
        public FrmChargeInvoViewModel FrmChargeInvoViewModel
        {
            get { return _frmChargeInvoViewModel ?? (_frmChargeInvoViewModel = Create(new FrmChargeInvoViewModel())); }
        }

        private Nursestationes.FrmChangeRefundViewModel _frmChangeRefundViewModel;
        /// <summary>改费退费</summary>
        public Nursestationes.FrmChangeRefundViewModel FrmChangeRefundViewModel
        {
            get { return _frmChangeRefundViewModel ?? (_frmChangeRefundViewModel = Create(new Nursestationes.FrmChangeRefundViewModel())); }
        }

        private FrmPrintInvoicesViewModel _frmPrintInvoicesViewModel;
        /// <summary>打印发票</summary>
        public FrmPrintInvoicesViewModel FrmPrintInvoicesViewModel
        {
            get { return _frmPrintInvoicesViewModel ?? (_frmPrintInvoicesViewModel = Create(new FrmPrintInvoicesViewModel())); }
        }
    }
}
