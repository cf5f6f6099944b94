using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 客户端下载记录
    /// </summary>
    [Serializable]
    public class CustomClient : BaseModel
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        public int CustomId { get; set; }

        /// <summary>
        /// 下载加载主机名称
        /// </summary>
        public string DownLoadHostName { get; set; }

        /// <summary>
        /// 下载加载IP地址
        /// </summary>
        public string DownLoadIp { get; set; }

        /// <summary>
        /// 下载加载时间
        /// </summary>
        public DateTime DownLoadTime { get; set; }

        /// <summary>
        /// 最后版本号
        /// </summary>
        public int LastVersionNum { get; set; }
    }
}
