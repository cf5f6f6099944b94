namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 收银台（诊疗视图模型的收银台方式）
    /// </summary>
    public class FrmCashierViewModel : AlneDor.ViewModel.OuPatient.FrmTreatmentViewModelNew
    {
        private bool _isShowBsPatInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="openType">打开方式（收银台为0）</param>
        public FrmCashierViewModel(int openType) : base(openType)
        {
        }

        /// <summary>
        /// 是否显示顶部的客人信息
        /// </summary>
        public bool IsShowBsPatInfo
        {
            get { return _isShowBsPatInfo; }
            set { SetProperty(ref _isShowBsPatInfo, value); }
        }

        /// <summary>
        /// 卸载收费界面时处理：清空明细、取消本界面的订阅并解锁病人
        /// </summary>
        public void FrmCashierUnLoadedExecute()
        {
            UserControlUnLoadedExecute();
        }
    }
}
