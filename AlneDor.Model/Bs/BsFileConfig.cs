using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 文件服务器配置
    /// </summary>
    [Serializable]
    public class BsFileConfig : BaseModel
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 连接类型
        /// </summary>
        public int LinkType { get; set; }

        /// <summary>
        /// 服务器路径
        /// </summary>
        public string ServerPath { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string UserPassword { get; set; }
    }
}
