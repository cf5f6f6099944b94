using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 客户
    /// </summary>
    [Serializable]
    public class Customer : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 客户标识
        /// </summary>
        public string CustomerGuid { get; set; }

        /// <summary>
        /// 数据库版本号
        /// </summary>
        public int DbVersionNum { get; set; }

        /// <summary>
        /// Iis文件路径
        /// </summary>
        public string IisFilePath { get; set; }

        /// <summary>
        /// Iis服务器IP地址
        /// </summary>
        public string IisServerLwIp { get; set; }

        /// <summary>
        /// Iis地址
        /// </summary>
        public string IisUrl { get; set; }

        /// <summary>
        /// 是否更新
        /// </summary>
        public bool IsUpdate { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 版本编号
        /// </summary>
        public int VersionId { get; set; }
    }
}
