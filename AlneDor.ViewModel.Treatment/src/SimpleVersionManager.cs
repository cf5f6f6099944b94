namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 简易版界面视图模型单例
    /// </summary>
    public class SimpleVersionManager
    {
        private static SimpleVersionManager instance;
        private static readonly object obj = new object();
        private FrmElectRecordsViewModel _frmElectRecordsViewModel;

        private SimpleVersionManager()
        {
        }

        /// <summary>
        /// 实例
        /// </summary>
        public static SimpleVersionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = new SimpleVersionManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 电子记录（简易版）
        /// </summary>
        public FrmElectRecordsViewModel FrmElectRecordsViewModel
        {
            get
            {
                if (_frmElectRecordsViewModel == null)
                    _frmElectRecordsViewModel = new FrmElectRecordsViewModel();
                return _frmElectRecordsViewModel;
            }
        }
    }
}
