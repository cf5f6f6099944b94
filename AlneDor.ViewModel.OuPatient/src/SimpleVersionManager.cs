namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊简易版视图模型管理（与普通版各用一份）：各界面共用的视图模型，首次取用时创建
    /// </summary>
    public class SimpleVersionManager : ViewModelManagerBase<SimpleVersionManager>
    {
        private SimpleVersionManager()
        {
        }

        private FrmElereCordViewModel _frmElereCordViewModel;
        /// <summary>电子病历（简易版）</summary>
        public FrmElereCordViewModel FrmElereCordViewModel
        {
            get { return _frmElereCordViewModel ?? (_frmElereCordViewModel = Create(new FrmElereCordViewModel())); }
        }

        private FrmWorkSheetViewModel _frmWorkSheetViewModel;
        /// <summary>加工单（简易版）</summary>
        public FrmWorkSheetViewModel FrmWorkSheetViewModel
        {
            get { return _frmWorkSheetViewModel ?? (_frmWorkSheetViewModel = Create(new FrmWorkSheetViewModel())); }
        }
    }
}
