using System;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 事件聚合器：按消息类型和消息名发布、订阅
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// 订阅无名消息
        /// </summary>
        void Subscribe<TMessage>(object subscriber, Action<TMessage> action);

        /// <summary>
        /// 订阅指定名称的消息
        /// </summary>
        void Subscribe<TMessage>(object subscriber, string token, Action<TMessage> action);

        /// <summary>
        /// 订阅指定名称、类型为object的消息
        /// </summary>
        void Subscribe(object subscriber, string token, Action<object> action);

        /// <summary>
        /// 订阅无名请求，处理结果回传发布者
        /// </summary>
        void Subscribe<TMessage, TResult>(object subscriber, Func<TMessage, TResult> func);

        /// <summary>
        /// 订阅指定名称的请求，处理结果回传发布者
        /// </summary>
        void Subscribe<TMessage, TResult>(object subscriber, string token, Func<TMessage, TResult> func);

        /// <summary>
        /// 发布无名消息
        /// </summary>
        void Publish<TMessage>(TMessage message);

        /// <summary>
        /// 发布指定名称的消息
        /// </summary>
        void Publish<TMessage>(TMessage message, string token);

        /// <summary>
        /// 向指定类型的订阅者发布无名消息
        /// </summary>
        void Publish<TMessage>(TMessage message, Type receiverType);

        /// <summary>
        /// 发布指定名称的请求，每个订阅者的结果交给回调
        /// </summary>
        void Publish<TMessage, TResult>(TMessage message, string token, Action<TResult> callback);

        /// <summary>
        /// 向指定类型的订阅者发布无名请求，每个订阅者的结果交给回调
        /// </summary>
        void Publish<TMessage, TResult>(TMessage message, Type receiverType, Action<TResult> callback);

        /// <summary>
        /// 取消订阅者的全部订阅
        /// </summary>
        void Unsubscribe(object subscriber);
    }
}
