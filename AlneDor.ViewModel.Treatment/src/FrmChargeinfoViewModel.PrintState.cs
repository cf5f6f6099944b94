namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 收费信息：打印状态
    /// </summary>
    public partial class FrmChargeinfoViewModel
    {
        private bool _isPrintModify;

        /// <summary>
        /// 可否打印（已保存、未在修改时可打印）
        /// </summary>
        public bool IsPrintModify
        {
            get { return _isPrintModify; }
            set { SetProperty(ref _isPrintModify, value); }
        }

        /// <summary>
        /// 收费界面是否已打开
        /// </summary>
        public bool IsOpened { get; set; }
    }
}
