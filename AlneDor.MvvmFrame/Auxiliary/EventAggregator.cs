using System;
using System.Collections.Generic;
using System.Linq;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 事件聚合器：消息送给名称相同、订阅类型可接收该消息的订阅者
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private static readonly EventAggregator _default = new EventAggregator();

        /// <summary>
        /// 全局事件聚合器
        /// </summary>
        public static EventAggregator Default
        {
            get { return _default; }
        }

        /// <summary>
        /// 一条订阅（Action为消息处理，Func为请求处理）
        /// </summary>
        private class Subscription
        {
            public object Subscriber;
            public Type MessageType;
            public Type ResultType;
            public string Token;
            public Action<object> Action;
            public Func<object, object> Func;
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();
        private readonly object _lock = new object();

        private void Add(Subscription subscription)
        {
            lock (_lock)
            {
                _subscriptions.Add(subscription);
            }
        }

        /// <summary>
        /// 取匹配的订阅（先复制，处理中可再订阅或取消）
        /// </summary>
        private List<Subscription> Find<TMessage>(TMessage message, string token, Type receiverType, bool isRequest)
        {
            lock (_lock)
            {
                return _subscriptions.Where(t => (t.Func != null) == isRequest
                    && t.Token == token
                    && (t.MessageType.IsAssignableFrom(typeof(TMessage)) || t.MessageType.IsInstanceOfType(message))
                    && (receiverType == null || (t.Subscriber != null && t.Subscriber.GetType() == receiverType))).ToList();
            }
        }

        public void Subscribe<TMessage>(object subscriber, Action<TMessage> action)
        {
            Subscribe(subscriber, null, action);
        }

        public void Subscribe<TMessage>(object subscriber, string token, Action<TMessage> action)
        {
            Add(new Subscription { Subscriber = subscriber, MessageType = typeof(TMessage), Token = token, Action = o => action((TMessage)o) });
        }

        public void Subscribe(object subscriber, string token, Action<object> action)
        {
            Subscribe<object>(subscriber, token, action);
        }

        public void Subscribe<TMessage, TResult>(object subscriber, Func<TMessage, TResult> func)
        {
            Subscribe(subscriber, null, func);
        }

        public void Subscribe<TMessage, TResult>(object subscriber, string token, Func<TMessage, TResult> func)
        {
            Add(new Subscription { Subscriber = subscriber, MessageType = typeof(TMessage), ResultType = typeof(TResult), Token = token, Func = o => func((TMessage)o) });
        }

        public void Publish<TMessage>(TMessage message)
        {
            Send(message, null, null);
        }

        public void Publish<TMessage>(TMessage message, string token)
        {
            Send(message, token, null);
        }

        public void Publish<TMessage>(TMessage message, Type receiverType)
        {
            Send(message, null, receiverType);
        }

        public void Publish<TMessage, TResult>(TMessage message, string token, Action<TResult> callback)
        {
            Request(message, token, null, callback);
        }

        public void Publish<TMessage, TResult>(TMessage message, Type receiverType, Action<TResult> callback)
        {
            Request(message, null, receiverType, callback);
        }

        public void Unsubscribe(object subscriber)
        {
            lock (_lock)
            {
                _subscriptions.RemoveAll(t => ReferenceEquals(t.Subscriber, subscriber));
            }
        }

        private void Send<TMessage>(TMessage message, string token, Type receiverType)
        {
            foreach (Subscription item in Find(message, token, receiverType, false))
            {
                item.Action(message);
            }
        }

        /// <summary>
        /// 请求：结果类型能转为TResult的订阅者逐个处理，结果交给回调
        /// </summary>
        private void Request<TMessage, TResult>(TMessage message, string token, Type receiverType, Action<TResult> callback)
        {
            foreach (Subscription item in Find(message, token, receiverType, true))
            {
                if (!typeof(TResult).IsAssignableFrom(item.ResultType))
                {
                    continue;
                }
                object result = item.Func(message);
                if (callback != null)
                {
                    callback((TResult)result);
                }
            }
        }
    }
}
