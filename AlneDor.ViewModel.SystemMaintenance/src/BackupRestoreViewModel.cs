using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 数据备份与还原
    /// </summary>
    public class BackupRestoreViewModel : ViewModelBase
    {
        private bool _isBtnBackEnable = true;

        /// <summary>
        /// 返回按钮是否可用（备份中为false）
        /// </summary>
        public bool IsBtnBackEnable
        {
            get { return _isBtnBackEnable; }
            set { SetProperty(ref _isBtnBackEnable, value); }
        }

        /// <summary>
        /// 停止备份
        /// </summary>
        public bool IsStopBackup { get; set; }

        /// <summary>
        /// 停止还原
        /// </summary>
        public bool IsStopReduction { get; set; }
    }
}
