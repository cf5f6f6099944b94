// 替代外部控件库 Telerik 的 Telerik.Windows.Data.RadObservableCollection<T>（无包源可取）：只含程序调用的成员。
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// 可暂停通知的集合：BeginInit 与 EndInit 之间的增删不逐条通知，EndInit 时整体刷新一次
    /// </summary>
    public class RadObservableCollection<T> : ObservableCollection<T>
    {
        private bool _isSuspended;

        /// <summary>
        /// 开始批量修改，暂停通知
        /// </summary>
        public void BeginInit()
        {
            _isSuspended = true;
        }

        /// <summary>
        /// 结束批量修改，发出一次重置通知
        /// </summary>
        public void EndInit()
        {
            _isSuspended = false;
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_isSuspended)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!_isSuspended)
                base.OnPropertyChanged(e);
        }
    }
}
