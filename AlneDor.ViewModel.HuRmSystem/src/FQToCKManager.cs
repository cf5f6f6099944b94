namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 申领单与出库单共用的视图模型：申领单导出到出库单，两个界面须用同一对实例
    /// </summary>
    public class FQToCKManager
    {
        private static FQToCKManager instance;
        private static readonly object obj = new object();
        private FQViewModel _FQViewModel;
        private CKViewModel _CKViewModel;

        private FQToCKManager()
        {
        }

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static FQToCKManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = new FQToCKManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 申领单
        /// </summary>
        public FQViewModel FQViewModel
        {
            get
            {
                if (_FQViewModel == null)
                    _FQViewModel = new FQViewModel();
                return _FQViewModel;
            }
        }

        /// <summary>
        /// 出库单
        /// </summary>
        public CKViewModel CKViewModel
        {
            get
            {
                if (_CKViewModel == null)
                    _CKViewModel = new CKViewModel();
                return _CKViewModel;
            }
        }
    }
}
