using System;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 视图模型管理的公共部分：单例（T 为管理类本身，构造函数私有），视图模型首次取用时创建，释放时取消订阅
    /// </summary>
    public abstract class ViewModelManagerBase<T> where T : ViewModelManagerBase<T>
    {
        private static T instance;
        private static readonly object obj = new object();
        private readonly List<ViewModelBase> _created = new List<ViewModelBase>();

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = (T)Activator.CreateInstance(typeof(T), true);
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

        /// <summary>
        /// 记下新建的视图模型，释放时一并取消订阅
        /// </summary>
        protected TViewModel Create<TViewModel>(TViewModel viewModel) where TViewModel : ViewModelBase
        {
            _created.Add(viewModel);
            return viewModel;
        }
    }
}
