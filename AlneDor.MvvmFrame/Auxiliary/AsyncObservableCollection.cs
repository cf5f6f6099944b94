using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 可在后台线程修改的集合：变更通知回到创建它的线程上发出
    /// </summary>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public AsyncObservableCollection()
        {
        }

        public AsyncObservableCollection(IEnumerable<T> list)
            : base(list)
        {
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_context == null || SynchronizationContext.Current == _context)
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                _context.Send(state => base.OnCollectionChanged(e), null);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_context == null || SynchronizationContext.Current == _context)
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                _context.Send(state => base.OnPropertyChanged(e), null);
            }
        }
    }
}
