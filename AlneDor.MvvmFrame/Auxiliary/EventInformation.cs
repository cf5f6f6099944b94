namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 事件转命令时传给命令的事件信息
    /// </summary>
    /// <typeparam name="TEventArgs">事件参数类型</typeparam>
    public class EventInformation<TEventArgs>
    {
        /// <summary>
        /// 事件源
        /// </summary>
        public object Sender { get; set; }

        /// <summary>
        /// 事件参数
        /// </summary>
        public TEventArgs EventArgs { get; set; }

        /// <summary>
        /// 命令参数
        /// </summary>
        public object CommandArgument { get; set; }
    }
}
