using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 可通知属性变更的对象
    /// </summary>
    [Serializable]
    public class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性变更事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性变更（属性名为空时通知全部属性）
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 设置属性值，值有变化时通知
        /// </summary>
        /// <param name="storage">字段</param>
        /// <param name="value">新值</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="notifyUpdated">为false时只赋值不通知</param>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null, bool notifyUpdated = true)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            if (notifyUpdated)
            {
                RaisePropertyChanged(propertyName);
            }
            return true;
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="storage">字段</param>
        /// <param name="value">新值</param>
        /// <param name="isCanReduplicate">为true时值相同也通知</param>
        /// <param name="propertyName">属性名</param>
        protected bool SetProperty<T>(ref T storage, T value, bool isCanReduplicate, [CallerMemberName] string propertyName = null)
        {
            if (!isCanReduplicate && EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// 设置属性值，属性名取自表达式
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> propertyExpression)
        {
            return SetProperty(ref storage, value, ((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}
