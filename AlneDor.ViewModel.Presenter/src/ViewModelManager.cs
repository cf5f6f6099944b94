namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 主窗口的视图模型：主窗口、首页与在线交流共用一份，注销时释放
    /// </summary>
    public class ViewModelManager
    {
        private static ViewModelManager instance;
        private static readonly object obj = typeof(object);
        private MainViewModel _mainViewModel;
        private HomePageViewModel _homePageViewModel;
        private FrmOnlineConversationViewModel _frmOnlineConversationViewModel;

        private ViewModelManager()
        {
            // 在线交流须先订阅医生首页发来的联系人，才能在打开窗口前收到
            _frmOnlineConversationViewModel = new FrmOnlineConversationViewModel();
        }

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static ViewModelManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = new ViewModelManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 主窗口
        /// </summary>
        public MainViewModel MainViewModel
        {
            get
            {
                if (_mainViewModel == null)
                    _mainViewModel = new MainViewModel();
                return _mainViewModel;
            }
        }

        /// <summary>
        /// 首页
        /// </summary>
        public HomePageViewModel HomePageViewModel
        {
            get
            {
                if (_homePageViewModel == null)
                    _homePageViewModel = new HomePageViewModel();
                return _homePageViewModel;
            }
        }

        /// <summary>
        /// 在线交流
        /// </summary>
        public FrmOnlineConversationViewModel FrmOnlineConversationViewModel
        {
            get { return _frmOnlineConversationViewModel; }
        }

        /// <summary>
        /// 释放各视图模型的订阅，下次取 Instance 时重新创建
        /// </summary>
        public void Dispose()
        {
            if (_mainViewModel != null) _mainViewModel.Cleanup();
            _mainViewModel = null;
            if (_homePageViewModel != null) _homePageViewModel.Cleanup();
            _homePageViewModel = null;
            if (_frmOnlineConversationViewModel != null) _frmOnlineConversationViewModel.Cleanup();
            _frmOnlineConversationViewModel = null;
            instance = null;
        }
    }
}
