using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 点对点通知：本程序无消息服务，通知记入日志
    /// </summary>
    public static class MessageSender
    {
        /// <summary>
        /// 通知接收者（ID以逗号分隔）刷新
        /// </summary>
        public static void Send(string hostName, string idList)
        {
            AppLogger.Log("P2P通知 " + hostName + "：" + idList);
        }
    }
}
