using System.Configuration;

namespace AlneDor.Config
{
    /// <summary>
    /// 运行环境：数据服务器（IIS）地址
    /// </summary>
    public static class Environments
    {
        private static string _iisServerUrl;

        /// <summary>
        /// 数据服务器地址（如 http://host/Handler.api）；启动时由更新检查从配置项 ServiceAddress 设入，
        /// 未设时取该配置项
        /// </summary>
        public static string IISServerUrl
        {
            get { return _iisServerUrl ?? (_iisServerUrl = ConfigurationManager.AppSettings["ServiceAddress"] ?? string.Empty); }
            set { _iisServerUrl = value; }
        }
    }
}
