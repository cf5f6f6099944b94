using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊收费发票相关视图模型管理：各界面共用的视图模型，首次取用时创建
    /// </summary>
    public class OuChargeInvoiceManager
    {
        private static OuChargeInvoiceManager instance;
        private static readonly object obj = new object();
        private readonly List<ViewModelBase> _created = new List<ViewModelBase>();

        private OuChargeInvoiceManager()
        {
        }

        public static OuChargeInvoiceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = new OuChargeInvoiceManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 释放：已建的视图模型取消订阅，下次取用时重建（退出登录、关闭主窗口时）
        /// </summary>
        public void Dispose()
        {
            lock (obj)
            {
                _created.ForEach(t => t.Cleanup());
                _created.Clear();
                instance = null;
            }
        }

        private T Create<T>(T viewModel) where T : ViewModelBase
        {
            _created.Add(viewModel);
            return viewModel;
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
