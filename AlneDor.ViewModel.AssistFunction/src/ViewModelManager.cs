/*
 * Holds one process-wide AssistindexViewModel behind a lazily created singleton. The first read of
 * Instance builds the manager, and its constructor creates the view model. Dispose cleans up the
 * view model and clears both the property and the static instance, so the next Instance read
 * builds a fresh manager and a fresh view model.
 */
namespace AlneDor.ViewModel.AssistFunction
{
    public class ViewModelManager
    {
        #region 私有变量
        private static ViewModelManager instance;
        private static readonly object obj = new object();
        #endregion

        #region 构造方法
        private ViewModelManager()
        {
            Init();

        }
        #endregion

        #region 自有属性
        /// <summary>
        /// 获取单例对象实例
        /// </summary>       
        public static ViewModelManager Instance
        {
            get
            {
                // The unlocked check skips locking once the instance exists; the second check
                // inside the lock stops two threads that both saw null from each building a
                // manager.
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

        #endregion

        #region ViewModel 对象，由xaml控制对象生命周期
        private void Init()
        {
            AssistindexViewModel = new AssistindexViewModel();  
        }
        public AssistindexViewModel AssistindexViewModel
        {
            get;
            private set;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 释放对象使用的资源
        /// </summary>
        public void Dispose()
        {
            if (AssistindexViewModel != null) AssistindexViewModel.Cleanup();       
            AssistindexViewModel = null;
            instance = null;
        }

        #endregion
    }
}
