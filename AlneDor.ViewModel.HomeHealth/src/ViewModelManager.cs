/*
 * Holds one process-wide ViewModelManager that lazily creates a single HomeHealthViewModel. On
 * Dispose it cleans that view model up and drops it, so the next access builds a fresh one.
 */
namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// ①分离ViewModel和View－将ViewModle作为View的构件存在，而不是以View上下文关系存在，即View之间传递参数或跳转，转移到ViewModel之间，通过ViewModelManager单例中心传递和处理消息
    /// ②主动释放资源－目前的机制要求主动释放所持的资源，避免占用其他共享资源，当Dispose时ViewModelManager统一标记View为待释放状态，相关跳转无法进入待释放View，页面关闭时最外层页面调用manager.DisPose，清理所有资源
    /// ③避免要求每次相应或者消息都进行hashtable遍历，具体方式采用Cleanup来解决
    /// </summary>
    public class ViewModelManager
    {
        //常规单例模式

        static object obj = typeof(object);
        static ViewModelManager instance = null;
        private ViewModelManager() { }
        public static ViewModelManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check
                // prevents a second construction when another thread created the instance while
                // this one waited for the lock.
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new ViewModelManager();
                        }
                    }
                }
                return instance;
            }
        }
        public HomeHealthViewModel HomeHealthViewModel
        {
            get
            {
                // The view model is created on first read, and the same instance is returned until
                // Dispose clears it.
                if (_homeHealthViewModel == null)
                {
                    _homeHealthViewModel = new HomeHealthViewModel();
                }
                return _homeHealthViewModel;
            }

            private set { _homeHealthViewModel = value; }
        }


        private HomeHealthViewModel _homeHealthViewModel;



        /// <summary>
        /// 标记页面为待释放，如再次加载不产生新的视图，页面关闭时manager调用dispose清理所有资源
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose with no instance does nothing; after it runs, the next
            // HomeHealthViewModel read constructs a new view model.
            if (_homeHealthViewModel != null)
            {
                //主动释放所注册和订阅事件
                _homeHealthViewModel.Cleanup();

                _homeHealthViewModel = null;
            }

        }


    }
}
